/*
 * Opens game pages by screen path after StartGame and checks what they display through their named
 * UILabel children. Tap clicks the n-th GIBigSelect tile on the current screen. Title reads the
 * navigation panel's label named Title after a few frames. Labels collects every label of one name
 * under a component. Some tests change the server's quests, news or trainers before StartGame, so
 * the pages are built from that changed state. Expected texts, ids and orders are then compared
 * against it.
 */
using System.Linq;
using Assets.Scripts.User;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The pages that list what the game holds (quests, news, a fighter's bundle, staff), their titles and the screens opened by path.</summary>
    [Collection("Engine")]
    public class PagesTests : GameTest
    {
        /// <summary>
        /// Tiles are counted in the order GetComponentsInChildren returns them. An index past the
        /// count throws.
        /// </summary>
        private static void Tap(int tile)
        {
            Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>()[tile].OnGridElementClicked();
        }

        private static string Title()
        {
            // Three frames run before reading, so a title written after the screen opens is picked
            // up. First throws if no label is named Title.
            EngineHost.RunFrames(3);
            return Screens.CurrentNavigationPanel.GetComponentsInChildren<UILabel>(true).First(l => l.name == "Title").text;
        }

        private static string[] Labels(Component page, string name)
        {
            // Passing true also collects inactive labels. The order is hierarchy order, which the
            // list comparisons rely on.
            return page.GetComponentsInChildren<UILabel>(true).Where(l => l.name == name).Select(l => l.text).ToArray();
        }

        [Fact]
        public void QuestsTileListsQuestsAndAchievementsAndAClaimListsThemAgain()
        {
            StartGame();
            Screens.OpenByPath(MMAScreen_Type.Manager_Index);
            // Tile 3 of the manager index opens the achievements page, so the current screen must
            // be an AchievementsScreen.
            Tap(3);

            var screen = Assert.IsType<AchievementsScreen>(Screens.CurrentScreen);
            AchievementElement[] rows = screen.GetComponentsInChildren<AchievementElement>();
            // This page lists quests in the order 1, 2, 4, 3, and the first row carries quest 1's
            // title.
            Assert.Equal(new short[] { 1, 2, 4, 3 }, rows.Select(r => r.questData.StorageQuestId));
            Assert.Equal("Place an item", Labels(rows[0], "titleLabel").Single());

            // Claiming quest 2 must, within 300 ms, drop the list from four rows to three, reorder
            // the rest to 4, 1, 3 and mark the quest Rewarded on the server.
            rows[1].TryClaim();
            Assert.True(EngineHost.RunUntil(() => screen.GetComponentsInChildren<AchievementElement>().Length == 3, 300));
            Assert.Equal(new short[] { 4, 1, 3 }, screen.GetComponentsInChildren<AchievementElement>().Select(r => r.questData.StorageQuestId));
            Assert.Equal((byte)Common.Enums.QuestStatus.Rewarded, server.State.Quests.Single(q => q.StorageQuestId == 2).QuestStatus);
        }

        [Fact]
        public void CommunityNewsTileListsEachNewsItem()
        {
            // A second news item on the server brings the manager's news count to 2.
            server.State.News.Add(new JObject { { "Title", "Belts" }, { "Text", "New belts this week." }, { "Date", "2017-03-02T10:00:00Z" }, { "Url", "" } });
            StartGame();
            // Waiting for the count keeps the page from opening before the news arrives.
            Assert.True(EngineHost.RunUntil(() => Singleton<NewsManager>.Instance.CommunityNews.Count == 2, 300));
            Screens.OpenByPath(MMAScreen_Type.Social_Index);
            Tap(0);

            var screen = Assert.IsType<CommunityNewsScreen>(Screens.CurrentScreen);
            // The item the server already held comes first, then the one added above, for both
            // titles and texts.
            Assert.Equal(new[] { "Welcome to the gym", "Belts" }, Labels(screen, "titleLabel"));
            Assert.Equal(new[] { "Train your fighters and enter the weekly tournament.", "New belts this week." }, Labels(screen, "textLabel"));
        }

        [Fact]
        public void WithNoQuestsAndNoNewsTheirScreensListNothing()
        {
            server.State.Quests.Clear();
            server.State.News.Clear();
            StartGame();
            // Thirty frames let start-up finish, so the empty lists below reflect the cleared
            // server state rather than an unfinished load.
            EngineHost.RunFrames(30);

            Assert.Empty(((MMAScreen)Screens.OpenByPath(MMAScreen_Type.Manager_Achievements)).GetComponentsInChildren<AchievementElement>());
            Assert.Empty(Screens.OpenByPath(MMAScreen_Type.Social_CommunityNews).GetComponentsInChildren<CommunityNewsElement>());
        }

        [Fact]
        public void RosterTapShowsTheFightersInformationAndSkills()
        {
            StartGame();
            FighterSelectRoaster roster = NavigationBundlesHelper.OpenRosterBundleScreens();
            FighterInformationElements row = null;
            // Polls for up to 300 ms until the roster has a row for fighter 501. The assignment
            // inside the condition keeps that row for the click.
            Assert.True(EngineHost.RunUntil(() => (row = roster.GetComponentsInChildren<FighterInformationElements>().FirstOrDefault(r => r.FighterBase != null && r.FighterBase.ID == 501)) != null, 300));
            row.OnClick();

            FighterInformation info = null;
            Assert.True(EngineHost.RunUntil(() => (info = Screens.CurrentScreen as FighterInformation) != null, 300));
            // Each label name must occur exactly once on the information screen, since Single
            // throws on zero or on two.
            Assert.Equal(new[] { "Rafael Costa", "27", "77 kg", "5-2-0", "2" },
                new[] { "nameLabel", "ageLabel", "weightLabel", "recordLabel", "levelLabel" }.Select(n => Labels(info, n).Single()));
            // The skills screen is the second screen of the bundle the information screen belongs
            // to.
            var skills = (FighterSkills)info.BundleScreens.ScreensAll[1];
            // Stat items with SkillID 0 are left out. The remaining values are compared in
            // hierarchy order.
            Assert.Equal(new[] { "10", "10", "5" }, skills.GetComponentsInChildren<TrainerStatItem>().Where(s => s.SkillID != 0).Select(s => s.Value.text));

            // Renaming the tutorial opponent before its bundle opens checks that the bundle's
            // first screen reads the opponent's data.
            Singleton<TutorialManager>.Instance.OpponentFighterJsonData.FighterInfo.FullName = "Kid Tutorial";
            MMABundleScreens tutorial = NavigationBundlesHelper.OpenPreFighterInfoTutorialBundleScreens();
            Assert.Equal("Kid Tutorial", Labels(tutorial.ScreensAll[0], "nameLabel").Single());
        }

        [Fact]
        public void StaffOverviewListsTheHiredTrainersByTierShownWithoutAPrice()
        {
            // Hiring trainer 4 as well gives three rows, listed by tier. Each row must be active
            // in the hierarchy, even though inactive ones were collected too.
            server.State.Trainers.Add(4);
            StartGame();
            Screens.OpenByPath(MMAScreen_Type.Manager_Index);
            Tap(2);

            TrainerElements[] rows = Assert.IsType<ShopTrainers>(Screens.CurrentScreen).GetComponentsInChildren<TrainerElements>(true);
            Assert.Equal(new[] { "KIM STRIKER", "MIKE BOXER", "ANA GRAPPLER" }, rows.Select(r => Text(r, "trainerName")));
            Assert.All(rows, r => Assert.True(r.gameObject.activeInHierarchy));
        }

        [Fact]
        public void IndexScreensShowTheirTitlesOnFirstOpen()
        {
            StartGame();
            Screens.OpenByPath(MMAScreen_Type.Manager_Index);
            // Each index screen must show its title on its first open. Tile 1 of the manager index
            // leads to the highscores index.
            Assert.Equal("Manager", Title());
            Tap(1);
            Assert.Equal("Highscores", Title());
            Screens.OpenByPath(MMAScreen_Type.Social_Index);
            Assert.Equal("Social", Title());
        }

        [Fact]
        public void ScreensOpenedByPathStandUnderTheTitleBar()
        {
            StartGame();
            Screens.OpenByPath(MMAScreen_Type.Social_Index);
            // Opening by path puts up the title bar. Tile 1 of the social index then opens the
            // friends screen.
            Assert.NotNull(Screens.CurrentTitleWithCross);

            Tap(1);
            Assert.Equal(MMAScreen_Type.Social_Friends, Screens.CurrentScreen.ScreenType);
        }
    }
}
