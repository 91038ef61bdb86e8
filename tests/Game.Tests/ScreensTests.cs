/*
 * Exercises the screen manager on a running game; the constructor calls StartGame before each
 * test. The tests cover bundles whose screens change by swipe, the title bar's back, cross and
 * timer, the index tiles, the popups and the screen graph. OpenFighterBundle opens three fighter
 * screens as one bundle and returns that bundle. Swipe feeds the bundle a horizontal touch in
 * three steps and then runs ten frames so the page change can finish. Popups are shown through the
 * PopupSystem singleton and found in the scene with FindObjectOfType. Most checks read named
 * UILabel children or the current screen type.
 */
using System.Linq;
using Assets.Scripts.User;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The screens issue's jobs on the running game: bundles and swiping, the title bar, the index screens, the popups, the screen graph.</summary>
    [Collection("Engine")]
    public class ScreensTests : GameTest
    {
        public ScreensTests()
        {
            StartGame();
        }

        /// <summary>
        /// Returns the first active object of type T in the scene, or null when there is none. The
        /// popup tests use the null case to check that nothing is shown yet.
        /// </summary>
        private static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        private static MMABundleScreens OpenFighterBundle()
        {
            MMAScreen_Type[] types = { MMAScreen_Type.Fighter_Information, MMAScreen_Type.Fighter_Skills, MMAScreen_Type.Fighter_Tactics };
            // Only the first screen is returned. Its BundleScreens is the bundle that all three
            // screens share.
            MMAScreen first = Screens.OpenNewBundleScreens(types, true, false, true, true, null, false);
            return first.BundleScreens;
        }

        private static void Swipe(MMABundleScreens bundle, float dx)
        {
            // Begin, midpoint and end all sit at height 500, so the drag is purely horizontal over
            // dx. A negative dx drags left, toward the next screen.
            bundle.OnTouchBegin(new Vector2(300, 500));
            bundle.OnTouchMove(new Vector2(300 + dx / 2, 500));
            bundle.OnTouchEnd(new Vector2(300 + dx, 500));
            EngineHost.RunFrames(10);
        }

        [Fact]
        public void BundleSwipesToTheNextScreenWithItsIndicatorAndBackClosesIt()
        {
            MMABundleScreens bundle = OpenFighterBundle();
            Assert.IsType<FighterInformation>(Screens.CurrentScreen);

            // A 200-unit drag to the left moves to the skills screen. Of the three indicators, the
            // second turns white and the first does not.
            Swipe(bundle, -200);

            Assert.IsType<FighterSkills>(Screens.CurrentScreen);
            UISprite[] indicators = bundle.GetComponentInChildren<IndicatorGrid>().GetComponentsInChildren<UISprite>();
            Assert.Equal(3, indicators.Length);
            Assert.Equal(Color.white, indicators[1].color);
            Assert.NotEqual(Color.white, indicators[0].color);

            // Dragging 200 units back to the right returns to the information screen.
            Swipe(bundle, 200);
            Assert.Equal(MMAScreen_Type.Fighter_Information, Screens.CurrentScreen.ScreenType);

            // Going back closes the whole bundle. After two frames the active main screen is
            // current, and the destroyed bundle reads as false through Unity's object bool
            // conversion.
            Screens.OpenPreviousBundleScreen();
            EngineHost.RunFrames(2);
            Assert.Equal(MMAScreen_Type.Main, Screens.CurrentScreen.ScreenType);
            Assert.True(Screens.CurrentScreen.gameObject.activeInHierarchy);
            Assert.False(bundle);
        }

        [Fact]
        public void SwipeUnderThePageThresholdStaysOnTheScreen()
        {
            MMABundleScreens bundle = OpenFighterBundle();

            // A 30-unit drag stays under the page threshold, so the information screen stays
            // current. At that point the bundle holds two screens, and the second is culled.
            Swipe(bundle, -30);

            Assert.Equal(MMAScreen_Type.Fighter_Information, Screens.CurrentScreen.ScreenType);
            Assert.Equal(2, bundle.ScreensAll.Count);
            Assert.True(bundle.ScreensAll[1].Culled);
        }

        [Fact]
        public void TitleBarBackRunsTheCustomActionElseReturnsAndCrossOpensMain()
        {
            // Stacks the highscores index, then the title bar, then NotReady, so that back has a
            // screen to return to.
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_HighScore_Index, true, false, true);
            TitleWithCross title = (TitleWithCross)Screens.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            Screens.OpenNewBundleScreen(MMAScreen_Type.NotReady, true, false, true);
            bool custom = false;
            title.SetCustomBackAction(() => custom = true);

            // The first back runs the custom action and stays on NotReady. The second back returns
            // to the highscores index, so the custom action is not run again.
            title.OnBackButton();
            Assert.True(custom);
            Assert.Equal(MMAScreen_Type.NotReady, Screens.CurrentScreen.ScreenType);

            title.OnBackButton();
            Assert.Equal(MMAScreen_Type.Manager_HighScore_Index, Screens.CurrentScreen.ScreenType);

            // The cross goes to the main screen and removes the navigation panel within two
            // frames.
            title.OnCrossClose();
            EngineHost.RunFrames(2);
            Assert.Equal(MMAScreen_Type.Main, Screens.CurrentScreen.ScreenType);
            Assert.Null(Screens.CurrentNavigationPanel);
        }

        [Fact]
        public void TitleBarTimerCountsDownToItsCallbackAndReadyCallsItAtOnce()
        {
            TitleWithCross title = (TitleWithCross)Screens.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            int ended = 0;
            // A 2-second timer: after 30 frames the label reads 00:01 and the callback has not
            // run. After 40 more it has run once, and it does not run again. The frame counts
            // depend on EngineHost's frame pacing.
            title.SetTimerActionMode(2, () => ended++);

            EngineHost.RunFrames(30);
            Assert.Equal(0, ended);
            Assert.Equal("00:01", Find<TitleWithCross>().GetComponentsInChildren<UILabel>().First(l => l.name == "TimerLabel").text);

            EngineHost.RunFrames(40);
            Assert.Equal(1, ended);
            EngineHost.RunFrames(30);
            Assert.Equal(1, ended);

            title.SetTimerActionMode(60, () => ended++);
            // InterruptTimer runs the newly set callback at once instead of waiting out its 60
            // seconds.
            title.InterruptTimer();
            Assert.Equal(2, ended);
        }

        [Fact]
        public void TitleBarTimerSetAgainWithoutItsCountdownStillRunsOut()
        {
            TitleWithCross title = (TitleWithCross)Screens.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            int ended = 0;
            // The first call also passes a per-tick callback and the second does not. Within 400
            // frames the 12-second countdown still ends, and the end callback runs once in total,
            // not once per call.
            title.SetTimerActionMode(12, () => ended++, timeLeft => { });
            title.SetTimerActionMode(12, () => ended++);

            EngineHost.RunFrames(400);
            Assert.Equal(1, ended);
        }

        [Fact]
        public void SingleScreenBundleOpensWithAllItsScreensInited()
        {
            // A one-screen bundle returns that screen, makes it current and holds it as its only
            // screen.
            MMAScreen screen = Screens.OpenNewBundleScreens(new[] { MMAScreen_Type.NotReady }, true, false, true, true, null, true);

            Assert.Same(screen, Screens.CurrentScreen);
            Assert.Single(screen.BundleScreens.ScreensAll);
        }

        [Fact]
        public void IndexTilesOpenTheScreensTheyName()
        {
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_HighScore_Index);
            GIBigSelect[] tiles = Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>();
            // Each tile's NavigationScreenElement names the screen it leads to. The highscores
            // index has two tiles, and tile 1 opens the top managers screen.
            Assert.Equal(new[] { MMAScreen_Type.Manager_HighScore_TopFighter, MMAScreen_Type.Manager_HighScore_TopManager },
                tiles.Select(t => t.GetComponent<NavigationScreenElement>().ScreenNavigateTo));
            tiles[1].OnGridElementClicked();
            Assert.Equal(MMAScreen_Type.Manager_HighScore_TopManager, Screens.CurrentScreen.ScreenType);

            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            tiles = Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>();
            // The manager index tiles lead, in order, to NotReady, the highscores index, the
            // trainer categories and achievements.
            Assert.Equal(new[] { MMAScreen_Type.NotReady, MMAScreen_Type.Manager_HighScore_Index, MMAScreen_Type.Shop_TrainerCategories, MMAScreen_Type.Manager_Achievements },
                tiles.Select(t => t.GetComponent<NavigationScreenElement>().ScreenNavigateTo));
            tiles[3].OnGridElementClicked();
            Assert.Equal(MMAScreen_Type.Manager_Achievements, Screens.CurrentScreen.ScreenType);

            Screens.OpenNewBundleScreen(MMAScreen_Type.Social_Index);
            Assert.IsType<SocialIndex>(Screens.CurrentScreen);
            // Tile 2 of the social index opens the chat screen.
            Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>()[2].OnGridElementClicked();
            Assert.Equal(MMAScreen_Type.Social_Chat, Screens.CurrentScreen.ScreenType);

            Screens.OpenNewBundleScreen(MMAScreen_Type.Social_Index);
            Screens.OpenNewBundleScreen(MMAScreen_Type.NotReady, true, false, true);
            ((NotReady)Screens.CurrentScreen).OnClose();
            Assert.IsType<SocialIndex>(Screens.CurrentScreen);
        }

        [Fact]
        public void MessageAndConfirmationPopupsRunTheTappedAction()
        {
            PopupSystem popups = Singleton<PopupSystem>.Instance;
            Assert.Null(Find<MessagePopup>());
            string result = null;

            popups.ShowMessagePopup("hello", () => result = "ok");
            MessagePopup popup = Find<MessagePopup>();
            Assert.Equal("hello", popup.GetComponentsInChildren<UILabel>().First(l => l.name == "textLabel").text);
            // OK runs the given action and hides the popup.
            popup.OkBtnClicked();
            Assert.Equal("ok", result);
            Assert.False(popup.IsActive);

            // The same MessagePopup object is reused for confirmations. Its yes button shows the
            // localized yes text, and no runs the second action.
            popups.ShowConfirmationPopup("sure?", () => result = "yes", () => result = "no", false, true);
            Assert.Equal(I2.Loc.ScriptLocalization.Screens_Popup.common_yes, popup.GetComponentsInChildren<UILabel>().First(l => l.name == "yesBtn").text);
            popup.NoBtnClicked();
            Assert.Equal("no", result);
            popups.ShowConfirmationPopup("sure?", () => result = "yes");
            popup.YesBtnClicked();
            Assert.Equal("yes", result);

            // With a cost, the currency display is switched on and shows a label named after the
            // gold id with the amount 250.
            popups.ShowConfirmationPopupWithCost("pay?", () => result = "paid", null, new Common.Types.ItemIdCount(UserInfo.GoldId, 250));
            MultiCurrencyDisplay cost = popup.GetComponentInChildren<MultiCurrencyDisplay>();
            Assert.True(cost.gameObject.activeSelf);
            Assert.Contains(cost.GetComponentsInChildren<UILabel>(), l => l.name == UserInfo.GoldId.ToString() && l.text == "250");
            popup.YesBtnClicked();
            Assert.Equal("paid", result);
        }

        [Fact]
        public void CostShownAgainLaysOutOnlyItsOwnRow()
        {
            PopupSystem popups = Singleton<PopupSystem>.Instance;
            // Showing a second cost replaces the first. After one frame, the single gold row reads
            // 500 and sits at the display's local origin.
            popups.ShowConfirmationPopupWithCost("pay?", () => { }, null, new Common.Types.ItemIdCount(UserInfo.GoldId, 250));
            popups.ShowConfirmationPopupWithCost("pay more?", () => { }, null, new Common.Types.ItemIdCount(UserInfo.GoldId, 500));
            EngineHost.RunFrames(1);

            UILabel row = Find<MessagePopup>().GetComponentInChildren<MultiCurrencyDisplay>().GetComponentsInChildren<UILabel>().Single(l => l.name == UserInfo.GoldId.ToString());
            Assert.Equal("500", row.text);
            Assert.Equal(Vector3.zero, row.transform.localPosition);
        }

        [Fact]
        public void BlockingAndTouchInfoPopupsShowTheirText()
        {
            int taps = 0;
            // The blocking popup runs its action on each tap and stays open afterward.
            Singleton<PopupSystem>.Instance.ShowBlockingPopup("Update the game", "Store", () => taps++);
            BlockingPopup blocking = Find<BlockingPopup>();
            Assert.Equal("Update the game", blocking.GetComponentsInChildren<UILabel>().First(l => l.name == "textLabel").text);
            blocking.OnButtonClicked();
            Assert.Equal(1, taps);
            Assert.True(blocking.IsActive);

            // The touch info popup shows its text 100 units above the touched point, so a touch at
            // (10, 20) places the label at (10, 120).
            Singleton<PopupSystem>.Instance.ShowTouchInfoPopup(new Vector2(10, 20), "Strength");
            UILabel info = Find<TouchInfoPopup>().GetComponentInChildren<UILabel>();
            Assert.Equal("Strength", info.text);
            Assert.Equal(new Vector3(10, 120, 0), info.transform.localPosition);
        }

        [Fact]
        public void SecureDeleteConfirmsOnlyOnTheTypedWordInAnyCase()
        {
            int deleted = 0, cancelled = 0;
            PopupSystem popups = Singleton<PopupSystem>.Instance;
            // The typed text is compared with the keyword Delete when yes is clicked.
            popups.ShowSecureDeletePopup("Delete your account?", () => deleted++, () => cancelled++, "Delete");
            SecureDeletePopup popup = Find<SecureDeletePopup>();
            UIInput input = popup.GetComponentInChildren<UIInput>();

            // An empty entry does not run the delete action and brings up a message popup with the
            // no-match text.
            input.value = "";
            popup.YesBtnClicked();
            Assert.Equal(0, deleted);
            MessagePopup message = Find<MessagePopup>();
            Assert.Equal(I2.Loc.ScriptLocalization.Screens_Popup.game_noMatchKeyphrase, message.GetComponentsInChildren<UILabel>().First(l => l.name == "textLabel").text);

            // Each attempt shows the popup again, and the popup and input fields found above are
            // reused. A different word is refused.
            popups.ShowSecureDeletePopup("Delete your account?", () => deleted++, () => cancelled++, "Delete");
            input.value = "remove";
            popup.YesBtnClicked();
            Assert.Equal(0, deleted);

            popups.ShowSecureDeletePopup("Delete your account?", () => deleted++, () => cancelled++, "Delete");
            // "dELETE" matches "Delete" regardless of case, so delete runs once and the input is
            // cleared.
            input.value = "dELETE";
            popup.YesBtnClicked();
            Assert.Equal(1, deleted);
            Assert.Equal("", input.value);

            popups.ShowSecureDeletePopup("Delete your account?", () => deleted++, () => cancelled++, "Delete");
            // No runs the cancel action and hides the popup.
            popup.NoBtnClicked();
            Assert.Equal(1, cancelled);
            Assert.False(popup.IsActive);
        }

        [Fact]
        public void SelectLoginTypeRunsTheChosenLoginAction()
        {
            string chosen = null;
            // The three actions are given for the game service, "fb" and a new game, in that
            // order.
            Singleton<PopupSystem>.Instance.ShowSelectLoginTypePopup(() => chosen = "service", () => chosen = "fb", () => chosen = "new", false);
            SelectLoginTypePopup popup = Find<SelectLoginTypePopup>();
            UIWidget[] panels = popup.GetComponentsInChildren<UIWidget>(true).Where(w => w.name.EndsWith("Panel")).ToArray();

            // Choosing a login type hides the main dialog panel. Each option then runs its own
            // action, and back is used before the new-game choice.
            popup.OnSelectLoginType();
            Assert.False(panels.First(p => p.name == "mainDialogPanel").gameObject.activeSelf);
            popup.OnFb();
            Assert.Equal("fb", chosen);
            popup.OnGameService();
            Assert.Equal("service", chosen);
            popup.OnBackLoginType();
            popup.OnStartNewGame();
            Assert.Equal("new", chosen);
        }

        [Fact]
        public void ScreenGraphGivesThePathFromTheMainScreen()
        {
            // The path to the top gym screen starts at Main and passes through the manager index,
            // the highscores index and the top manager screen.
            Assert.Equal(new[] { MMAScreen_Type.Main, MMAScreen_Type.Manager_Index, MMAScreen_Type.Manager_HighScore_Index, MMAScreen_Type.Manager_HighScore_TopManager, MMAScreen_Type.Manager_HighScore_TopGym },
                Screens.ScreenGraph.GetPathFromRootNode(MMAScreen_Type.Manager_HighScore_TopGym).Select(n => n.screenType));
            // The arena fight screen has no path from the main screen, so the result is empty.
            Assert.Empty(Screens.ScreenGraph.GetPathFromRootNode(MMAScreen_Type.Fight_Arena_Fight));

            // Opening chat by path also stacks the screens before it, so going back lands on the
            // social index.
            Screens.OpenByPath(MMAScreen_Type.Social_Chat);
            Assert.Equal(MMAScreen_Type.Social_Chat, Screens.CurrentScreen.ScreenType);
            Screens.OpenPreviousBundleScreen();
            Assert.IsType<SocialIndex>(Screens.CurrentScreen);
        }
    }
}
