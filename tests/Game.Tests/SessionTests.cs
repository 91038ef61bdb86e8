using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Operations.Types;

namespace Game.Tests
{
    /// <summary>One session of the game: several fights in a row, the live feed's sentences and backlog, the secure-word prompt.</summary>
    [Collection("Engine")]
    public class SessionTests : GameTest
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        private static int Rounds(FightState fight)
        {
            return fight.Fight.ToDTO<FightDTO>().Rounds.Count;
        }

        // Watches the fight to its result (each round's label as its clock runs, the breakdowns between rounds), then back to the gym.
        private static List<string> PlayRounds(out string resultCondition)
        {
            var labels = new List<string>();
            FightArenaResult result = null;
            Assert.True(EngineHost.RunUntil(() =>
            {
                var fight = Screens.CurrentScreen as FightArenaFight;
                if (fight != null && !fight.isClockStoped && labels.LastOrDefault() != Field<UILabel>(fight, "roundLabel").text) labels.Add(Field<UILabel>(fight, "roundLabel").text);
                var breakdown = Screens.CurrentScreen as FightArenaBreakdown;
                if (breakdown != null && breakdown.Rows != null) breakdown.OnButton();
                return (result = Screens.CurrentScreen as FightArenaResult) != null;
            }, 8000), "no result at " + Screens.CurrentScreen);
            resultCondition = result.ResultCondition.text;
            result.OnButton();
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is FightArenaBreakdown, 300));
            ((FightArenaBreakdown)Screens.CurrentScreen).OnButton();
            Assert.True(EngineHost.RunUntil(MainScreenOpen, 600));
            return labels;
        }

        // A fight's rounds as the game plays them, each with its own round label, and its result's last round.
        private void PlaysAllItsRounds(FightState fight)
        {
            string condition;
            Assert.Equal(Enumerable.Range(1, Rounds(fight)).Select(r => "Round " + r + "/3"), PlayRounds(out condition));
            Assert.EndsWith("Round " + Rounds(fight) + "/3", condition);
        }

        [Fact]
        public void FightsOfDifferentLengthsInOneGameEachPlayAllTheirRounds()
        {
            // A three-round fight of the user's fighter on the server, for its replay; an opponent that falls at the first blow.
            server.Handlers[CustomOperationCode.Fight](new FightRequest(503, 2, 0, 605).ToDictionary(), server.State);
            FightState full = server.State.Fights.Last();
            FighterState fragile = server.State.Managers.SelectMany(m => m.Fighters).Single(f => f.Id == 606);
            fragile.MaxHealth = 1;
            StartGame();

            Singleton<FightManager>.Instance.FetchReplay(503, 605, full.Id, Common.Enums.FightType.QuickFight);
            PlaysAllItsRounds(full);

            NavigationBundlesHelper.OpenPreFightInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503),
                new FighterInfo(FightHandlers.ToDTO(fragile)), Common.Enums.FightType.QuickFight, FightOpponentType.openWeight);
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is FighterInformation && Screens.CurrentTitleWithCross != null, 600));
            Screens.CurrentTitleWithCross.InterruptTimer();
            Assert.True(EngineHost.RunUntil(() => server.State.Fights.Last().BlueId == 606, 600));
            Assert.InRange(Rounds(server.State.Fights.Last()), 1, 2);
            PlaysAllItsRounds(server.State.Fights.Last());

            Singleton<FightManager>.Instance.FetchReplay(503, 605, full.Id, Common.Enums.FightType.QuickFight);
            PlaysAllItsRounds(full);
        }
    }
}
