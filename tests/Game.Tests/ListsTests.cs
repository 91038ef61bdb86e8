/*
 * Opens the game's lists the way a player reaches them, from tiles, buttons and navigation
 * helpers, and reads each row's labels back to check content, order, paging and the empty case.
 * Shared helpers wait up to 600 frames for a screen or row to appear, join a row's labels into one
 * string, and report whether the loading animation is up. Several tests change the server's state
 * before StartGame, such as adding fights, accepting a friend or unrecruiting fighters, so the
 * client receives those changes when it starts. Others swap a server handler after the first page
 * has loaded, so that one later request fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Graphics.Other;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Analytics;

namespace Game.Tests
{
    /// <summary>The game's lists from the taps that open them, with their rows' labels read back.</summary>
    [Collection("Engine")]
    public class ListsTests : GameTest
    {
        /// <summary>
        /// Runs frames until find returns non-null, up to 600, failing with T's name; the
        /// assignment inside the condition keeps the result that ended the wait.
        /// </summary>
        private static T Until<T>(Func<T> find) where T : class
        {
            T found = null;
            Assert.True(EngineHost.RunUntil(() => (found = find()) != null, 600), "not reached: " + typeof(T).Name);
            return found;
        }

        // Each row of type T under the screen, its labels joined by spaces, once the list has settled.
        private static string[] Rows<T>(Component screen, params string[] labels) where T : Component
        {
            // Five frames let the list lay out before the labels are read.
            EngineHost.RunFrames(5);
            // Each label is read through the row's serialized field of that name; a name no field
            // has throws ArgumentException.
            return screen.GetComponentsInChildren<T>().Select(r => string.Join(" ", labels.Select(l => Text(r, l)))).ToArray();
        }

        private static T Tile<T>(int tile) where T : MMAScreen
        {
            Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>()[tile].OnGridElementClicked();
            // Unlike OpenTile in the highscore tests, the new screen is waited for rather than
            // expected at once.
            return Until(() => Screens.CurrentScreen as T);
        }

        private static bool Loading
        {
            get { return Singleton<PopupSystem>.Instance.IsLoadingAnimationActive(); }
        }

        [Fact]
        public void HighscoreRowsShowRankNameAndScoreBestFirstAndTheLoadingEnds()
        {
            StartGame();
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_HighScore_Index);
            HighScoreFighter fighters = Tile<HighScoreFighter>(0);
            Until(() => fighters.GetComponentsInChildren<HighscoreFighterFiller>().FirstOrDefault());
            string[] rows = Rows<HighscoreFighterFiller>(fighters, "rankLabel", "nameLabel", "scoreLabel");
            // One page of 20 fighters, best score first; the two scores of 150 still get distinct
            // ranks 3 and 4.
            Assert.Equal(20, rows.Length);
            Assert.Equal(new[] { "1 Hugo Lind 170", "2 Gustavo Santos 160", "3 Felix Berg 150", "4 Ivan Petrov 150" }, rows.Take(4));

            Screens.OpenPreviousBundleScreen();
            HighScoreManager managers = Tile<HighScoreManager>(1);
            // The loading animation is up while the manager list's first request is out, and gone
            // once the rows are shown.
            Assert.True(Loading);
            Until(() => managers.GetComponentsInChildren<HighscoreFiller>().FirstOrDefault());
            Assert.Equal(new[] { "1 Erik Lund 9000", "2 Gary Price 8000", "3 Frida Holm 7000", "4 Ben Adler 6000", "5 Cleo Duarte 5500", "6 Manager 5000", "7 Dan Okafor 1000", "8 Anna Kowal 340" },
                Rows<HighscoreFiller>(managers, "rankLabel", "nameLabel", "scoreLabel"));
            Assert.False(Loading);

            managers.GoToPrestigeMode();
            HighScoreGym gyms = Until(() => Screens.CurrentScreen as HighScoreGym);
            Until(() => gyms.GetComponentsInChildren<HighscoreFiller>().FirstOrDefault());
            // Gyms tied on 500 also get consecutive ranks.
            Assert.Equal(new[] { "1 Harbor Fight Club 900", "2 Desert Cage 800", "3 Summit Combat 700", "4 Red Ring Gym 500", "5 Iron Paw Gym 500" },
                Rows<HighscoreFiller>(gyms, "rankLabel", "nameLabel", "scoreLabel").Take(5));
            Assert.False(Loading);
        }

        [Fact]
        public void FriendRowsAreTappedForTheFriendsFighters()
        {
            // Friend 1 is accepted before start, so it is among the friends the client loads.
            server.State.Friends[1].Status = (int)Common.Enums.FriendStatusType.Accepted;
            StartGame();
            // Difficulty 1 of the campaign leads to the friend list for a friendly fight.
            var difficulty = (FightDifficulty)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Campaign_Index);
            Until(() => difficulty.GetComponentsInChildren<Difficulty>().FirstOrDefault(d => d.difficultyId == 1)).OnClick();
            var friends = Until(() => Screens.CurrentScreen as FightFriendsSelect);
            Until(() => friends.GetComponentsInChildren<FriendFightSelectElement>().FirstOrDefault());
            Assert.Equal(new[] { "Ben Adler", "Cleo Duarte" }, Rows<FriendFightSelectElement>(friends, "nameLabel"));

            // Tapping the second friend opens that friend's fighters; the wait ends when fighter
            // 616 is listed.
            friends.GetComponentsInChildren<FriendFightSelectElement>()[1].OnClick();
            var select = Until(() => Screens.CurrentScreen as FighterSelectFriendly);
            Assert.True(EngineHost.RunUntil(() => select.GetComponentsInChildren<FighterInformationElements>().Any(r => r.FighterBase.ID == 616), 600));
        }

        // Fights of fighter 501 against Anna Kowal's fighters, a day apart before the seeded two.
        private void AddFights(long fighterId, int count)
        {
            // Ids are 9100 + fighterId x 100 + i, so fighter 501 gets 59200 to 59227; opponents
            // cycle through 600 to 607, the given fighter is blue, and each fight is dated 86400
            // seconds before the previous one.
            for (int i = 0; i < count; i++)
            {
                server.State.Fights.Add(new FightState { Id = 9100 + fighterId * 100 + i, RedId = 600 + i % 8, BlueId = fighterId, WinTypeId = 1, Result = 0, Date = 1488000000 - i * 86400 });
            }
        }

        // Fighter 501's history with 28 more fights than the seeded ones, its first page shown.
        private FighterHistory OpenHistoryOfFighterWithMoreFights()
        {
            // 28 added to the 2 seeded fights makes 30: a first page of 20 and a second of 10.
            AddFights(501, 28);
            StartGame();
            // Opens the fighter's info screens through the game's navigation helper, then waits
            // for the history screen and its first row.
            NavigationBundlesHelper.OpenFighterInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(501));
            var history = Until(() => UnityEngine.Object.FindObjectOfType<FighterHistory>());
            Until(() => history.GetComponentsInChildren<FightHistoryElement>().FirstOrDefault());
            return history;
        }

        private void ScrollToTheEnd(FighterHistory history)
        {
            // SlideDone is called and five frames run before the view is dragged down by its full
            // content height and released.
            history.SlideDone();
            EngineHost.RunFrames(5);
            LoopScrollViewManager list = Field<LoopScrollViewManager>(history, "scrollViewManager");
            list.mScrollView.MoveRelative(new Vector3(0, list.itemDatas.Count * list.mGrid.cellHeight, 0));
            list.mScrollView.Press(false);
        }

        [Fact]
        public void FighterHistoryRowsShowEachFightPagedTwentyAndTen()
        {
            FighterHistory history = OpenHistoryOfFighterWithMoreFights();
            string[] rows = Rows<FightHistoryElement>(history, "opponentLabel", "resultLabel", "winTypeLabel", "dateLabel");
            // The first page shows 20 rows, newest first, each reading opponent, result, win type
            // and date.
            Assert.Equal(20, rows.Length);
            Assert.Equal(new[] { "Bruno Novak LOSS KO 02/28/2017", "Dmitri Volkov WIN Points 02/27/2017", "Alex Silva LOSS Submission 02/25/2017" }, rows.Take(3));

            ScrollToTheEnd(history);
            // The second page adds 10 rows, for 30, and the last row is the oldest added fight.
            Assert.True(EngineHost.RunUntil(() => history.GetComponentsInChildren<FightHistoryElement>().Length == 30, 600));
            Assert.Equal("Dmitri Volkov LOSS Submission 01/29/2017", Rows<FightHistoryElement>(history, "opponentLabel", "resultLabel", "winTypeLabel", "dateLabel").Last());
        }

        [Fact]
        public void FightScheduleListsTheGymsFightersFightsOrNone()
        {
            // Fighter 502 gets two added fights, which join the seeded ones in the gym's schedule.
            AddFights(502, 2);
            StartGame();
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            AllFightersHistory schedule = Tile<AllFightersHistory>(0);
            Until(() => schedule.GetComponentsInChildren<FightHistoryElement>().FirstOrDefault());
            Assert.Equal(new[] { "Bruno Novak LOSS KO", "Dmitri Volkov WIN Points", "Alex Silva LOSS Submission", "Bruno Novak LOSS Submission" },
                Rows<FightHistoryElement>(schedule, "opponentLabel", "resultLabel", "winTypeLabel"));

            // With no fights left on the server, a newly opened schedule shows no rows and holds
            // no item data.
            server.State.Fights.Clear();
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            AllFightersHistory none = Tile<AllFightersHistory>(0);
            EngineHost.RunFrames(30);
            Assert.Empty(Rows<FightHistoryElement>(none));
            Assert.Empty(Field<LoopScrollViewManager>(none, "scrollViewManager").itemDatas);
        }

        [Fact]
        public void FighterHistoryPageWhoseRequestFailsEndsTheLoading()
        {
            FighterHistory history = OpenHistoryOfFighterWithMoreFights();
            int asked = 0;
            // Swapped in after the first page has loaded, so only the next page's request fails;
            // asked counts the calls.
            server.Handlers[Common.Operations.CustomOperationCode.FightHistory] = (request, state) => { asked++; return new Photon.OperationResponse { ReturnCode = (short)Common.Operations.CustomErrorCode.OperationFailed }; };

            ScrollToTheEnd(history);
            Assert.True(EngineHost.RunUntil(() => asked == 1, 300));
            EngineHost.RunFrames(10);
            // The loading animation is off again after the failed page.
            Assert.False(Loading);
        }

        [Fact]
        public void FightScheduleOfAGymWithoutFightersEndsEmpty()
        {
            // With no recruited fighters there is nothing to list, and the schedule still marks
            // all its data received and ends the loading.
            server.State.Fighters.ForEach(f => f.IsRecruited = false);
            StartGame();
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            AllFightersHistory none = Tile<AllFightersHistory>(0);
            EngineHost.RunFrames(30);
            Assert.True(Field<bool>(none, "gotAllTheData"));
            Assert.False(Loading);
        }

        [Fact]
        public void ComparingAFighterListsTheCoachesOnceAndNoTrainersLeft()
        {
            // Two more trainers are owned before start.
            server.State.Trainers.AddRange(new short[] { 4, 5 });
            StartGame();
            var shop = (ShopTrainers)Screens.OpenNewBundleScreen(MMAScreen_Type.Shop_Trainers);
            // Init(true) is followed by choosing a fighter by name in the dropdown and comparing,
            // which lists coaches for that fighter.
            shop.Init(true);
            shop.transform.Find("dropDown").GetComponent<UIPopupList>().value = "Rafael Costa";
            shop.CompareFighterChosen();
            EngineHost.RunFrames(30);
            // One coach row, shown once.
            Assert.Equal(new[] { "LOU COACH" }, Rows<TrainerElements>(shop, "trainerName"));

            var none = (ShopTrainers)Screens.OpenNewBundleScreen(MMAScreen_Type.Shop_Trainers);
            // Init(false) on a second screen lists no rows and shows the no-trainers label.
            none.Init(false);
            Assert.Empty(Rows<TrainerElements>(none));
            Assert.True(Field<GameObject>(none, "noTrainersLabel").activeSelf);
        }

        [Fact]
        public void LevelBarReadsTheSkillTotalTheFighterHas()
        {
            StartGame();
            var element = new GameObject("fighter").AddComponent<TrainingScreen_Fighter>();
            // The element is built alone on a new GameObject for fighter 502 with do-nothing
            // callbacks; only its level bar is read.
            element.Init(Singleton<GymManager>.Instance.Gym.AllFighters[502], item => { }, (e, reset) => { }, null);
            LevelBar bar = Field<LevelBar>(element, "LevelBar");
            // Fighter 502's skills give level 2 and a points label of 6/30.
            Assert.Equal(new[] { "2", "6/30" }, new[] { Text(bar, "levelLabel"), Text(bar, "pointsLabel") });
        }

        [Fact]
        public void RecruitScreenListsOnlyTheFightersNotRecruitedOrNone()
        {
            StartGame();
            // The recruit screen is added under the UI root directly, not through the screens
            // manager.
            RecruitFighterScreen recruit = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject).AddComponent<RecruitFighterScreen>();
            recruit.Init();
            UIGrid grid = Field<UIGrid>(recruit, "fightersGrid");
            Assert.True(EngineHost.RunUntil(() => grid.GetComponentsInChildren<FighterInformationElements>().Length > 0, 300));
            EngineHost.RunFrames(10);
            // Fighter 504 is the only one not recruited, so it is the only row.
            Assert.Equal(new[] { 504L }, grid.GetComponentsInChildren<FighterInformationElements>().Select(r => r.FighterBase.ID));

            grid.GetComponentInChildren<FighterInformationElements>().OnClick();
            // Tapping a row opens a confirmation; Yes sends the recruit request, after which the
            // gym has 504 recruited.
            UnityEngine.Object.FindObjectOfType<MessagePopup>().YesBtnClicked();
            Assert.True(EngineHost.RunUntil(() => Singleton<GymManager>.Instance.Gym.AllFighters[504].IsRecruited, 300));
            RecruitFighterScreen none = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject).AddComponent<RecruitFighterScreen>();
            none.Init();
            EngineHost.RunFrames(10);
            // A screen opened after the recruit lists no fighters.
            Assert.Empty(Field<UIGrid>(none, "fightersGrid").GetComponentsInChildren<FighterInformationElements>());
        }
    }
}
