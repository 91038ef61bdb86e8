using System;
using System.IO;
using System.Linq;
using Assets.Common.Helpers;
using Assets.Scripts.Helper;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;
using Common.Operations.Handlers;
using Common.Types;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Common;

namespace Game.Tests
{
    /// <summary>Training and trainers: the game started against the server stand-in, then the calls the training screen's taps make.</summary>
    [Collection("Engine")]
    public class TrainingTests : IDisposable
    {
        private readonly GameServer server = new GameServer();

        public TrainingTests()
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

        private static Gym Gym
        {
            get { return Singleton<GymManager>.Instance.Gym; }
        }

        // The game at its main screen; the user's cash as the server holds it.
        private void StartGame()
        {
            server.Start();
            new GameObject("GameManager").AddComponent<GameManager>();
            Assert.True(EngineHost.RunUntil(() =>
            {
                MMAScreen screen = Singleton<ScreensManager>.Instance.CurrentScreen;
                return screen != null && screen.ScreenType == MMAScreen_Type.Main;
            }, 20000));
            foreach (var item in server.State.User.Items)
            {
                AccountState.User.GetItem(item.Key).Count = item.Value;
            }
        }

        private static bool? RunUntilAnswered(Action<Action<bool>> call)
        {
            bool? result = null;
            call(ok => result = ok);
            EngineHost.RunUntil(() => result.HasValue, 600);
            return result;
        }

        [Fact]
        public void FinishedTrainingIsCollectedAndRaisesTheFightersSkills()
        {
            StartGame();
            FighterInfo fighter = Gym.AllFighters[501];
            Assert.True(fighter.IsTraining);
            Assert.True(Singleton<TrainingHelper>.Instance.GetTimeToFinish(501) <= 0);

            Assert.True(RunUntilAnswered(done => TrainingCollectingFunctions.ShowCompletedTraining(501, done)));

            // Sparring trains skills 1-3; trainer 1 adds up to 4 points, up to his values (20, 30, 9), fight skills within 60.
            Assert.Equal(new short[] { 14, 14, 9 }, new byte[] { 1, 2, 3 }.Select(id => fighter.Skills.Single(s => s.SkillId == id).SkillPoints));
            Assert.False(fighter.IsTraining);
            Assert.False(Gym.HiredTrainersDetailed[1].IsTraining);
            Assert.False(Gym.Items[7001].InUse);
            Assert.Empty(Singleton<TrainingHelper>.Instance.Trainings);
            Assert.Empty(server.State.Trainings);
            Assert.Equal(20000, AccountState.User.Gold.Count);
        }

        [Fact]
        public void RunningTrainingFinishedEarlyTakesTheFeeForTheTimeLeft()
        {
            server.State.Trainings[0].Created = CustomDate.Now - 60;
            StartGame();
            FighterInfo fighter = Gym.AllFighters[501];
            // 60 minutes of sparring + 20 of the trainer, less the heavy bag's 50%: 40 minutes, one gone.
            Assert.InRange(Singleton<TrainingHelper>.Instance.GetTimeToFinish(501), 2300, 2340);
            ItemIdCount cost = TrainingCollectingFunctions.CalculateFighterInterruptCost(501);
            Assert.Equal(new ItemIdCount(1001, 20), cost);
            Assert.Equal(cost, TrainingCollectingFunctions.CalculateTrainerInterruptCost(1));
            Assert.Equal(cost, TrainingCollectingFunctions.CalculateItemInterruptCost(7001));

            Assert.True(RunUntilAnswered(done => TrainingCollectingFunctions.EarlyRecoverFighter(fighter, done)));

            Assert.Equal(0, AccountState.User.Tokens.Count);
            Assert.Equal(0, server.State.User.Items[1001]);
            Assert.Equal(14, fighter.Skills.Single(s => s.SkillId == 1).SkillPoints);
            Assert.False(fighter.IsTraining);
            Assert.False(Gym.HiredTrainersDetailed[1].IsTraining);
        }

        [Fact]
        public void RestingFinishedEarlyOrRefusedWithoutCash()
        {
            StartGame();
            FighterInfo fighter = Gym.AllFighters[502];
            Assert.True(fighter.IsResting);

            AccountState.User.Gold.Count = 499;
            Assert.False(RunUntilAnswered(done => TrainingCollectingFunctions.EarlyRecoverFighter(fighter, done)));
            Assert.True(fighter.IsResting);
            Assert.Contains(502L, server.State.RestingFighters);

            AccountState.User.Gold.Count = 20000;
            Assert.True(RunUntilAnswered(done => TrainingCollectingFunctions.EarlyRecoverFighter(fighter, done)));
            Assert.False(fighter.IsResting);
            Assert.Equal(19500, AccountState.User.Gold.Count);
            Assert.Empty(server.State.RestingFighters);
        }

        [Fact]
        public void TrainerHelperGivesTrainingTypesAndTheTrainersOfferingThem()
        {
            StartGame();

            Assert.Equal(new[] { "Sparring", "Wrestling" }, TrainerHelper.GetTrainingTypes(Gym.HiredTrainers[2]).Select(t => t.Name));
            Assert.Equal(90, TrainerHelper.GetTrainingTypes(Gym.HiredTrainers[2])[1].DurationInMinutes);
            Assert.Empty(TrainerHelper.GetTrainingTypes(null));
            Assert.Equal(new short[] { 1, 2 }, TrainerHelper.GetAllGymTrainingTypes().OrderBy(t => t));
            // Trainers 1 and 2 are hired; of the others, only 3 offers wrestling.
            Assert.Equal(new short[] { 3 }, TrainerHelper.GetTrainerIds(new short[] { 2 }));
            Assert.Equal(new short[] { 3, 4 }, TrainerHelper.GetTrainerIds(new short[] { 1, 2 }));
        }

        [Fact]
        public void StatisticsValuesSuccessPercentage()
        {
            var values = new StatisticsValues(10, 0, 0, true);
            Assert.Equal(0f, values.GetSuccessesPercentage());

            values.SetSkillSuccess(new FighterMoveStatisticDTO(2, 1, 1));
            Assert.Equal(3, values.Attempts);
            Assert.Equal(0.6667f, values.GetSuccessesPercentage());
            Assert.True(values.isProffesionalType);
            Assert.True(StatisticsValues.IsGenericSkill(18));
            Assert.False(StatisticsValues.IsGenericSkill(17));
        }
    }
}
