using System;
using System.IO;
using System.Linq;
using Common.Enums;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Quests, achievements and daily rewards as the server stand-in hands them to the game at start-up.</summary>
    [Collection("Engine")]
    public class QuestTests : IDisposable
    {
        private readonly GameServer server = new GameServer();

        public QuestTests()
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

        private static AchievementManager Quests { get { return Singleton<AchievementManager>.Instance; } }

        private void StartToMainScreen()
        {
            server.Start();
            new GameObject("GameManager").AddComponent<GameManager>();
            Assert.True(EngineHost.RunUntil(() =>
            {
                MMAScreen screen = Singleton<ScreensManager>.Instance.CurrentScreen;
                return screen != null && screen.ScreenType == MMAScreen_Type.Main;
            }, 20000));
        }

        [Fact]
        public void QuestsAreSortedShownOnceAndCountedUntilSeen()
        {
            StartToMainScreen();

            // Completed first, then in progress by progress (4/5 before 2/5), then rewarded.
            Assert.Equal(new short[] { 2, 4, 1, 3 }, Quests.UserQuests.Select(q => q.StorageQuestId));
            Assert.Equal(2, Quests.GetAmountOfUnseenQuests());

            Assert.Equal(new short[] { 2, 4, 1 }, Quests.GetShowableQuests().Select(q => q.StorageQuestId));
            Assert.Equal(0, Quests.GetAmountOfUnseenQuests());
            Assert.Equal(new short[] { 3 }, Quests.GetAllAchievements().Select(q => q.StorageQuestId));
            Assert.Equal(new short[] { 2 }, Quests.GetClaimableAchievements().Select(q => q.StorageQuestId));
            Assert.Equal(new short[] { 11 }, Quests.GetProgressQuestItemIDs(QuestAction.PlaceItem));
            Assert.Empty(Quests.GetProgressQuestItemIDs(QuestAction.BuyGym));
        }

        [Fact]
        public void DailyRewardsAreShownOnce()
        {
            StartToMainScreen();

            Assert.Equal(2, Quests.daylyRewardsData.Day);
            Assert.True(Quests.ShouldShowDaylyRewards());
            Quests.SetRewardsShown();
            Assert.False(Quests.ShouldShowDaylyRewards());
        }
    }
}
