using System;
using System.IO;
using System.Linq;
using Common.Enums;
using Common.Helpers;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Tournaments: the game started against the server stand-in, then the calls the tournament screens' taps make.</summary>
    [Collection("Engine")]
    public class TournamentTests : IDisposable
    {
        private readonly GameServer server = new GameServer();

        public TournamentTests()
        {
            EngineHost.Reset();
            EngineSettings.PersistentDataPath = Path.Combine(Path.GetTempPath(), "mma-tests-" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            PhotonNetwork.Disconnect();
            if (server.PhotonPort != 0) server.Stop();
            EngineHost.Reset();
        }

        [Fact]
        public void TournamentHelperSizesSeedsAndFees()
        {
            Assert.Equal(32, TournamentHelper.GetMaximumParticipantsForType(FightType.CompetitiveFighterVsFighter));
            Assert.Equal(16, TournamentHelper.GetMaximumParticipantsForType(FightType.CompetitiveGymVsGym));
            Assert.Equal(0, TournamentHelper.GetMaximumParticipantsForType(FightType.QuickFight));
            Assert.Equal(2, TournamentHelper.GetMaximumFightersPerBracket(FightType.CompetitiveFighterVsFighter));
            Assert.Equal(14, TournamentHelper.GetMaximumFightersPerBracket(FightType.CompetitiveGymVsGym));
            // Stage by stage the brackets of a 32-fighter tournament are seeded 0-15, 16-23, 24-27, 28-29, 30.
            Assert.Equal(new short[] { 0, 16, 24, 28, 30 }, Enumerable.Range(1, 5).Select(round => TournamentHelper.GetFighterVSFighterBaseSeedForRound((short)round)));
            Assert.Equal(new byte[] { 16, 8, 4, 2, 1 }, Enumerable.Range(1, 5).Select(stage => TournamentHelper.GetTotalBracketsPerTournamentStageAndType((short)stage, 3)));
            Assert.Equal(30, TournamentHelper.GetNextBracketSeedForRoundAndType(3, 4, 29));
            Assert.Equal(24, TournamentHelper.GetNextBracketSeedForRoundAndType(3, 2, 17));
            // Halvings while even: 24 -> 12 -> 6 -> 3.
            Assert.Equal(3, TournamentHelper.GetTotalTournamentStagesForParticipants(24));
            Assert.Equal(0, TournamentHelper.GetTotalTournamentStagesForParticipants(7));
            Assert.All(new byte[] { 0, 1, 2 }, tier => Assert.Equal(5000, TournamentHelper.GetDefaultEntryFees(tier).Single(fee => fee.Key == (CurrencyType)1002).Value));
            Assert.Equal(new[] { 5000, 2000 }, TournamentHelper.GetLeavingFee().Values);
        }
    }
}
