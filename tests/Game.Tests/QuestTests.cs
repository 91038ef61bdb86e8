/*
 * Checks the quest data that the AchievementManager singleton holds after StartGame, and the
 * AchievementElement rows built from it. Row makes a bare AchievementElement on a new GameObject
 * and fills it with one of the user's quests. Part and Group find that row's named children,
 * inactive ones included, so a test can read labels and check which groups are shown. Claims and
 * navigation go through the row's TryClaim and ActivateNavigation. The server's quest and item
 * state is checked afterwards.
 */
using System.Linq;
using Common.Operations.DataTransferObjects;
using Common.Enums;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Quests, achievements and daily rewards as the server stand-in hands them to the game at start-up.</summary>
    [Collection("Engine")]
    public class QuestTests : GameTest
    {
        /// <summary>
        /// Read on each use, so every test sees the instance built by its own StartGame.
        /// </summary>
        private static AchievementManager Quests { get { return Singleton<AchievementManager>.Instance; } }

        [Fact]
        public void QuestsAreSortedShownOnceAndCountedUntilSeen()
        {
            StartGame();

            // Completed first, then in progress by progress (4/5 before 2/5), then rewarded.
            Assert.Equal(new short[] { 2, 4, 1, 3 }, Quests.UserQuests.Select(q => q.StorageQuestId));
            // Two of the four quests count as unseen before any list is requested.
            Assert.Equal(2, Quests.GetAmountOfUnseenQuests());

            // Asking for the showable quests marks them seen, so the unseen count drops to 0.
            // Quest 3 is not among them and is the only quest GetAllAchievements returns.
            Assert.Equal(new short[] { 2, 4, 1 }, Quests.GetShowableQuests().Select(q => q.StorageQuestId));
            Assert.Equal(0, Quests.GetAmountOfUnseenQuests());
            Assert.Equal(new short[] { 3 }, Quests.GetAllAchievements().Select(q => q.StorageQuestId));
            Assert.Equal(new short[] { 2 }, Quests.GetClaimableAchievements().Select(q => q.StorageQuestId));
            // Only the place-item quest yields a progress item id, 11. The buy-gym action yields
            // none.
            Assert.Equal(new short[] { 11 }, Quests.GetProgressQuestItemIDs(QuestAction.PlaceItem));
            Assert.Empty(Quests.GetProgressQuestItemIDs(QuestAction.BuyGym));
        }

        // A quest row as the achievements list makes it for a quest of the user's.
        private static AchievementElement Row(short questId)
        {
            // The row has no parent or screen, so UpdateData alone has to fill in every label and
            // group.
            var row = new GameObject("AchievementElement").AddComponent<AchievementElement>();
            // Single throws if the user has no quest with that id, or has more than one.
            row.UpdateData(Quests.UserQuests.Single(q => q.StorageQuestId == questId));
            return row;
        }

        private static T Part<T>(Component row, string name) where T : Component
        {
            // The true argument includes inactive children, which is needed because hidden groups
            // are inactive. First throws when no child has the name.
            return row.GetComponentsInChildren<T>(true).First(c => c.name == name);
        }

        private static GameObject Group(Component row, string name)
        {
            return Part<Transform>(row, name).gameObject;
        }

        [Fact]
        public void RowsShowProgressRewardsAndStates()
        {
            StartGame();

            AchievementElement pending = Row(1);
            Assert.Equal("Place an item", Part<UILabel>(pending, "titleLabel").text);
            // Quest 1 is in progress at 2 of 5 and rewards 50 cash.
            Assert.Equal("2/5", Part<UILabel>(pending, "progressLabel").text);
            Assert.Equal("50", Part<UILabel>(pending, "cashRewardLabel").text);
            Assert.True(Group(pending, "rewardsGroup").activeSelf);
            // An item is placed in the gym on the main screen: no screen to go to.
            Assert.False(Group(pending, "navigateButton").activeSelf);

            AchievementElement claimable = Row(2);
            // A completed quest shows the localized completed text followed by "!" and its claim
            // group. Its rewards and navigation button are hidden.
            Assert.Equal(I2.Loc.ScriptLocalization.Game_Common.completed + "!", Part<UILabel>(claimable, "progressLabel").text);
            Assert.True(Group(claimable, "claimableGroup").activeSelf);
            Assert.False(Group(claimable, "rewardsGroup").activeSelf);
            Assert.False(Group(claimable, "navigateButton").activeSelf);

            AchievementElement done = Row(3);
            Assert.True(Group(done, "completedGroup").activeSelf);
            // Quest 3's date is the time 1488000000 seconds converted by CustomDate and written in
            // the current culture's short date format.
            Assert.Equal(Zadzen.Common.CustomDate.DateTimeFromSeconds(1488000000).ToShortDateString(), Part<UILabel>(done, "dateLabel").text);
        }

        [Fact]
        public void RowReusedForAnotherQuestShowsOnlyThatQuestsRewards()
        {
            // Quest 2 still in progress: 100 cash and 5 prestige; quest 1 gives cash only.
            server.State.Quests.Single(q => q.StorageQuestId == 2).QuestStatus = (byte)QuestStatus.InProgress;
            StartGame();
            // The same row object is refilled below with quest 1. Only the cash group stays shown
            // there, while the prestige group shown for quest 2 is hidden again.
            AchievementElement row = Row(2);
            Assert.Equal("5", Part<UILabel>(row, "prestigeRewardLabel").text);
            Assert.True(Group(row, "prestigeRewardLabelGroup").activeSelf);

            row.UpdateData(Quests.UserQuests.Single(q => q.StorageQuestId == 1));
            Assert.Equal("50", Part<UILabel>(row, "cashRewardLabel").text);
            Assert.True(Group(row, "cashRewardLabelGroup").activeSelf);
            Assert.False(Group(row, "prestigeRewardLabelGroup").activeSelf);
        }

        [Fact]
        public void CompletedQuestRewardIsClaimedOnce()
        {
            StartGame();
            AchievementElement row = Row(2);
            int claimed = 0;
            // Init registers the callback that runs when a claim succeeds. Counting its calls
            // shows how many claims went through.
            row.Init(element => claimed++);

            // Two taps before the server answers: the reward is given once, the second claim is refused.
            row.TryClaim();
            row.TryClaim();

            // Waits for the one accepted claim and for the message shown because of the refused
            // one.
            Assert.True(EngineHost.RunUntil(() => claimed == 1 && MessageShown() != null, 300));
            // Gold and item 1003 each reflect a single reward, and the quest is Rewarded both on
            // the server and in the row's data.
            Assert.Equal(20100, server.State.User.Item(GymHandlers.GoldId));
            Assert.Equal(505, server.State.User.Item(1003));
            Assert.Equal((byte)QuestStatus.Rewarded, server.State.Quests.Single(q => q.StorageQuestId == 2).QuestStatus);
            Assert.Equal((byte)QuestStatus.Rewarded, row.questData.QuestStatus);
            // The refused second claim shows the message for CollectQuestRewardFailed, and no
            // claimable achievement remains.
            Assert.Equal(OperationErrorHandler.GetErrorMessage((short)Common.Operations.CustomErrorCode.CollectQuestRewardFailed), MessageShown());
            Assert.Empty(Quests.GetClaimableAchievements());
        }

        [Fact]
        public void QuestNotCompletedIsNotClaimedButCanBeGoneTo()
        {
            StartGame();
            AchievementElement row = Row(4);

            row.TryClaim();
            // Quest 4 is not completed, so the claim shows the cannot-claim popup text.
            Assert.Equal(I2.Loc.ScriptLocalization.Screens_Popup.reward_cantClaim, MessageShown());

            Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            // Navigating from the manager index records quest 4's target: Roster_Index with action
            // TrainFighter and no values. The current screen returns to Main.
            row.ActivateNavigation();
            Assert.Equal((short)MMAScreen_Type.Roster_Index, NavigationQuestsManager.Instance.NavigationId);
            Assert.Equal(QuestAction.TrainFighter, NavigationQuestsManager.Instance.Action);
            Assert.Null(NavigationQuestsManager.Instance.NavigationValues);
            Assert.Equal(MMAScreen_Type.Main, Singleton<ScreensManager>.Instance.CurrentScreen.ScreenType);
            // Thirty frames later, quest 4 is still in progress on the server, so navigating to it
            // does not change its status.
            EngineHost.RunFrames(30);
            Assert.Equal((byte)QuestStatus.InProgress, server.State.Quests.Single(q => q.StorageQuestId == 4).QuestStatus);
        }

        [Fact]
        public void DailyRewardsAreShownOnce()
        {
            StartGame();

            // The loaded daily rewards are on day 2. After SetRewardsShown, ShouldShowDailyRewards
            // turns false in the same run.
            Assert.Equal(2, Quests.dailyRewardsData.Day);
            Assert.True(Quests.ShouldShowDailyRewards());
            Quests.SetRewardsShown();
            Assert.False(Quests.ShouldShowDailyRewards());
        }
    }
}
