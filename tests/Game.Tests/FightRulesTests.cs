/*
 * Fight playback rules are checked against a fixed fight. The constructor loads a small set of
 * storage rows: a 10-second round cap, two moves and four outcome names. xUnit runs the
 * constructor before every test. Fight builds a two-round fight from Step helpers, and the tests
 * wrap it in FightSteps, FightRounds with FightData, or ParticipantData, then check the names,
 * lengths and counts they derive. The Engine collection keeps these tests from running alongside
 * the other engine tests.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Common.Enums;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Xunit;
using Zadzen.Storage;

namespace Game.Tests
{
    // The rules a fight's playback rests on, over a fight whose steps are known: FightSteps, FightRounds, FightData,
    // BreakdownScore/ParticipantData, on MoveGSI/MoveOutcomeTypeGSI/ConfigGSI rows loaded as the game loads them.
    [Collection("Engine")]
    public class FightRulesTests
    {
        private const long Red = 501, Blue = 601;

        public FightRulesTests()
        {
            // Each row is keyed by storage type and id. A move row starts with its name and its
            // duration: the Takedown's 2.0 is what MoveDuration reports.
            var rows = new Dictionary<long, object>
            {
                { Storage.StorageKey((byte)StorageKeyType.Configs, (byte)ConfigTypes.round_max_time), new object[] { 10.0 } },
                { Storage.StorageKey((byte)StorageKeyType.Moves, 1), new object[] { "Jab", 1.0, 1, true } },
                { Storage.StorageKey((byte)StorageKeyType.Moves, 6), new object[] { "Takedown", 2.0, 4, true } },
                { Storage.StorageKey((byte)StorageKeyType.MoveOutcomeTypes, 2), new object[] { "Miss" } },
                { Storage.StorageKey((byte)StorageKeyType.MoveOutcomeTypes, 4), new object[] { "Crit" } },
                { Storage.StorageKey((byte)StorageKeyType.MoveOutcomeTypes, 5), new object[] { "Success" } },
                { Storage.StorageKey((byte)StorageKeyType.MoveOutcomeTypes, 6), new object[] { "Dazed Enemy" } }
            };
            Storage.Load(new SyncStorageResponse(rows, 1, null));
        }

        /// <summary>
        /// Red's stats always come first, with health 90, and blue's second, with 70. The fifth
        /// argument is true only for the attacking side, and the attacker flags are derived from
        /// it.
        /// </summary>
        private static FightStepDTO Step(byte move, MoveOutcomeEnum outcome, int? damage, bool redAttacks)
        {
            return new FightStepDTO(move, (byte)outcome, damage, new[]
            {
                new FightStepStatsDTO(true, 1, 90, 80, redAttacks, false, 0, false),
                new FightStepStatsDTO(false, 1, 70, 60, !redAttacks, false, 0, false)
            });
        }

        // Round 1 (12.4 s): red jab success, red takedown miss, blue jab dazed enemy, red jab crit.
        // Round 2 (7.6 s): blue takedown success, red jab success.
        private static FightDTO Fight()
        {
            return new FightDTO(42, Red, Blue, (byte)FightResultTypesEnum.KO, FightResult.RedWinner, 0, new[]
            {
                new FightRoundDTO(1, 12.4f, new[]
                {
                    Step(1, MoveOutcomeEnum.Success, 5, true), Step(6, MoveOutcomeEnum.Miss, null, true),
                    Step(1, MoveOutcomeEnum.DazedEnemy, 4, false), Step(1, MoveOutcomeEnum.Crit, 9, true)
                }, new List<byte> { 10, 10, 10 }, new List<byte> { 9, 9, 10 }),
                new FightRoundDTO(2, 7.6f, new[] { Step(6, MoveOutcomeEnum.Success, 3, false), Step(1, MoveOutcomeEnum.Success, 6, true) },
                    new List<byte> { 10, 9, 10 }, new List<byte> { 9, 10, 9 })
            });
        }

        private static FighterInfo Fighter(long id)
        {
            return new FighterInfo(new FighterSimpleDTO(id, true) { MaxHealth = 100, MaxEnergy = 90, WinsCount = 3, LossesCount = 1 });
        }

        [Fact]
        public void StepsNameTheirAttackerDefenderMoveAndDamage()
        {
            FightDTO fight = Fight();
            // Every step is given the same red and blue ids, and those decide which id is attacker
            // and which defender.
            var steps = fight.GetRound(0).GetSteps().Select(s => new FightSteps(s, fight, Red, Blue)).ToList();

            Assert.Equal(new[] { Red, Red, Blue, Red }, steps.Select(s => s.AttackerId));
            Assert.Equal(new[] { Blue, Blue, Red, Blue }, steps.Select(s => s.DefenderId));
            Assert.Equal(new[] { "Jab", "Takedown", "Jab", "Jab" }, steps.Select(s => s.MoveName));
            Assert.Equal(new[] { "Success", "Miss", "Dazed Enemy", "Crit" }, steps.Select(s => s.MoveOutcome));
            // A step with null damage reports -1 as its damage, while both fighters' stats for it
            // show 0.
            Assert.Equal(new[] { 5f, -1f, 4f, 9f }, steps.Select(s => s.Damage));
            Assert.Equal(2f, steps[1].MoveDuration);
            // Each fighter's stats: red is the challenger; the damage shows on both, a step without damage shows 0.
            Assert.Equal(new[] { Red, Blue }, steps[2].FightStepStats.Select(s => s.FighterID));
            Assert.Equal(new[] { false, true }, steps[2].FightStepStats.Select(s => s.IsAttacker));
            Assert.Equal(new[] { 0f, 0f }, steps[1].FightStepStats.Select(s => s.damage));
            Assert.Equal(70f, steps[0].FightStepStats[1].Health);
        }

        [Fact]
        public void RoundLengthIsCappedByTheMaximumRoundTimeAndTheFightAddsThemUp()
        {
            FightDTO fight = Fight();
            var data = new FightData(fight);
            data.FightRounds.AddRange(fight.GetRounds().Select(r => new FightRounds(r, fight, Red, Blue)));

            // Round 1's 12.4 s is capped at the 10 s maximum and round 2's 7.6 s becomes 8, so the
            // fight totals 18.
            Assert.Equal(new[] { 10, 8 }, data.FightRounds.Select(r => r.FightLengthSeconds));
            Assert.Equal(18, data.TotalFightTime);
            // The win type is the KO enum name, and the id is the one passed to the FightDTO.
            Assert.Equal("KO", data.WinType);
            Assert.Equal(42, data.ID);
        }

        [Fact]
        public void BreakdownCountsEachFightersAttemptsAndSuccessesPerMoveGroup()
        {
            FightDTO fight = Fight();
            var red = new ParticipantData(fight, Fighter(Red));
            var blue = new ParticipantData(fight, Fighter(Blue));

            // Round 1: red punches 2 attempts (success, crit: a crit is no success), 1 success; a missed takedown.
            Assert.Equal(2, red.RoundsBreakdown[0].ScoreGroups[(byte)MoveGroup.Punches].Attempts);
            Assert.Equal(1, red.RoundsBreakdown[0].ScoreGroups[(byte)MoveGroup.Punches].Successes);
            // The success share is successes over attempts: 1 of 2 gives 0.5.
            Assert.Equal(0.5f, red.RoundsBreakdown[0].GetSuccessPercentage((byte)MoveGroup.Punches));
            Assert.Equal(1, red.RoundsBreakdown[0].ScoreGroups[(byte)MoveGroup.Takedown].Attempts);
            // With no successes the share is 0: one missed takedown out of one attempt.
            Assert.Equal(0f, red.RoundsBreakdown[0].GetSuccessPercentage((byte)MoveGroup.Takedown));
            // Blue's dazed-enemy jab counts as a success; round 2 gives blue a takedown.
            Assert.Equal(1, blue.RoundsBreakdown[0].ScoreGroups[(byte)MoveGroup.Punches].Successes);
            Assert.Equal(0, blue.RoundsBreakdown[0].ScoreGroups[(byte)MoveGroup.Takedown].Attempts);
            Assert.Equal(1, blue.RoundsBreakdown[1].ScoreGroups[(byte)MoveGroup.Takedown].Successes);
            // The whole fight adds the rounds up.
            Assert.Equal(3, red.MatchBreakdown.ScoreGroups[(byte)MoveGroup.Punches].Attempts);
            // Over the fight red made 3 punch attempts, 2 in round 1 and 1 in round 2, and landed
            // 2 of them. 2 over 3 is given to four decimals as 0.6667.
            Assert.Equal(0.6667f, red.MatchBreakdown.GetSuccessPercentage((byte)MoveGroup.Punches));
            Assert.Equal(1, blue.MatchBreakdown.ScoreGroups[(byte)MoveGroup.Takedown].Attempts);
            // The record is wins-losses-draws, from the DTO's 3 wins, 1 loss and no draws.
            Assert.Equal("3-1-0", red.Record);
            Assert.Equal(100, red.MaxHp);
        }
    }
}
