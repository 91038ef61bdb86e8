/*
 * Boots the full game from a new GameManager against the in-process server. Tests drive the
 * settings, account linking, manager profile, recruiting and finance screens through their public
 * handlers. Each then checks labels, PlayerPrefs, engine settings and the server's state. There
 * are three ways to restart. StartToMainScreen starts the game, Restart resets the engine but
 * keeps the server and its state, and NewDevice also moves the persistent data path to an empty
 * folder. Popups are read from PopupSystem's private messagePopup, and ConfirmReload follows a
 * reload back to the settings screen. Dispose restores the static language and Facebook refusal
 * switch for later tests.
 */
using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Settings, account, manager profile and recruit jobs, reached from the main screen as the player reaches them.</summary>
    [Collection("Engine")]
    public class SettingsTests : GameTest
    {
        public override void Dispose()
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
            // RefuseLogIn is static, and the refused sign-in test leaves it on. Without this
            // reset, every later Facebook sign-in would fail.
            Facebook.Unity.FB.RefuseLogIn = false;
            base.Dispose();
        }

        private static void NewDevice()
        {
            EngineHost.Reset();
            // Each call gets a fresh, uniquely named temp folder, so nothing saved under an
            // earlier data path is found.
            EngineSettings.PersistentDataPath = Path.Combine(Path.GetTempPath(), "mma-tests-" + Guid.NewGuid().ToString("N"));
        }

        private void StartToMainScreen()
        {
            // A port of 0 means the server has not started. Tests that start it themselves, and
            // every Restart, skip the start here.
            if (server.PhotonPort == 0) server.Start();
            // Adding a GameManager boots the game. The wait needs both the main screen and
            // finished loading, within a budget of 20000.
            new GameObject("GameManager").AddComponent<GameManager>();
            Assert.True(EngineHost.RunUntil(() => MainScreenOpen() && Singleton<LoadingManager>.Instance.DoneLoading.Value, 20000));
        }

        private void Restart()
        {
            // The server and its state stay as they are. Only the client side is rebuilt.
            PhotonNetwork.Disconnect();
            EngineHost.Reset();
            StartToMainScreen();
        }

        private static MMASettingsScreen OpenSettings()
        {
            var settings = (MMASettingsScreen)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Settings_Settings);
            // Two frames let the screen run its setup before its labels and sliders are read.
            EngineHost.RunFrames(2);
            return settings;
        }

        private static MessagePopup Popup
        {
            get { return Field<MessagePopup>(Singleton<PopupSystem>.Instance, "messagePopup"); }
        }

        private static string PopupText()
        {
            // Returning null while the popup is hidden lets callers wait for a popup with
            // RunUntil(() => PopupText() != null).
            return Popup.gameObject.activeSelf ? Text(Popup, "textLabel") : null;
        }

        [Fact]
        public void QualitySliderShowsTheSavedLevelAndANewLevelIsSavedAndAppliedOnClose()
        {
            server.Start();
            // MEDIUM is saved before start, so the slider must open at 0.5. The test then checks
            // that 1 maps to HIGH and 0 to LOW.
            PlayerPrefs.SetInt("QualitySettings", (int)QualitySettingLevels.MEDIUM);
            StartToMainScreen();
            // The gym light is read once, and the same light is checked after both changes.
            Light light = Singleton<GymDesignManager>.Instance.CameraManager.GymLight;

            MMASettingsScreen settings = OpenSettings();
            UISlider slider = Field<UISlider>(settings, "qualitySlider");
            Assert.Equal(0.5f, slider.value);
            slider.value = 1f;
            settings.OnQuality();
            // The new level counts only after the screen is left. All the checks for saving and
            // applying it come after returning to the main screen.
            Singleton<ScreensManager>.Instance.OpenMainScreen();

            // HIGH must give 60 frames per second and soft shadows with the light on. LOW must
            // give 30 frames per second, no shadows and the light off.
            Assert.Equal((int)QualitySettingLevels.HIGH, PlayerPrefs.GetInt("QualitySettings"));
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(LightShadows.Soft, light.shadows);
            Assert.True(light.enabled);

            settings = OpenSettings();
            slider = Field<UISlider>(settings, "qualitySlider");
            Assert.Equal(1f, slider.value);
            slider.value = 0f;
            settings.OnQuality();
            Singleton<ScreensManager>.Instance.OpenMainScreen();

            Assert.Equal(QualitySettingLevels.LOW, Singleton<GameManager>.Instance.currentQuality);
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(LightShadows.None, light.shadows);
            Assert.False(light.enabled);
        }

        [Fact]
        public void MusicAndSoundSwitchedOffStayOffAfterARestart()
        {
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();
            Assert.Equal("On", Text(settings, "musicLabel"));
            Assert.Equal("On", Text(settings, "sfxLabel"));

            settings.OnMusic();
            settings.OnSFX();
            Assert.Equal("Off", Text(settings, "musicLabel"));
            Assert.Equal("Off", Text(settings, "sfxLabel"));

            // The muted state must outlast the restart. The settings screen shows it as Off, and
            // AudioManager reads it back as 1.
            Restart();
            settings = OpenSettings();
            Assert.Equal("Off", Text(settings, "musicLabel"));
            Assert.Equal("Off", Text(settings, "sfxLabel"));
            Assert.Equal(1, Singleton<AudioManager>.Instance.playerPrefsIsMusicMuted);

            // Switching music on again must write 0 back at once.
            settings.OnMusic();
            Assert.Equal("On", Text(settings, "musicLabel"));
            Assert.Equal(0, Singleton<AudioManager>.Instance.playerPrefsIsMusicMuted);
        }

        [Fact]
        public void NextLanguageAndAChosenLanguageChangeTheTexts()
        {
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();
            Assert.Equal("English", Text(settings, "languageLabel"));

            // Starting from English, the next language is Spanish. Ten frames let the localized
            // texts update.
            settings.LanguageClicked();
            EngineHost.RunFrames(10);
            Assert.Equal("Spanish", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Equal("Español", Text(settings, "languageLabel"));
            Assert.Equal("Ajustes", I2.Loc.ScriptLocalization.Screens_Titles.settings);

            // The screen is reopened so its labels are built in Spanish, where music on reads
            // "Sí".
            settings = OpenSettings();
            Assert.Equal("Sí", Text(settings, "musicLabel"));
            DropDownGrid languages = Field<DropDownGrid>(settings, "languageDropdown");
            languages.ToggleOpen();
            // Picking the English item from the opened grid sets the language and saves it under
            // the "Language" key.
            Field<System.Collections.Generic.List<DropdownGridItem>>(languages, "gridElements").Single(item => item.GetValue().Value == "English").OnClick();
            Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Equal("English", PlayerPrefs.GetString("Language"));
            Assert.Equal("English", Text(settings, "languageLabel"));
        }

        private static string FacebookButton(MMASettingsScreen settings)
        {
            // The Facebook button's status text is on its child label.
            return Field<UISprite>(settings, "facebookButton").GetComponentInChildren<UILabel>().text;
        }

        /// <summary>Taps OK on the reload popup and runs the reload until the settings screen is open again.</summary>
        private static MMASettingsScreen ConfirmReload()
        {
            // Waiting for loading to go false before waiting for it to finish makes sure a new
            // load began. Otherwise the earlier, already finished load would end the wait at once.
            Assert.True(EngineHost.RunUntil(() => PopupText() == "Reload the game?", 300));
            Popup.OkBtnClicked();
            Assert.True(EngineHost.RunUntil(() => !Singleton<LoadingManager>.Instance.DoneLoading.Value, 300));
            Assert.True(EngineHost.RunUntil(() => Singleton<LoadingManager>.Instance.DoneLoading.Value && Singleton<ScreensManager>.Instance.CurrentScreen is MMASettingsScreen, 20000));
            EngineHost.RunFrames(2);
            return (MMASettingsScreen)Singleton<ScreensManager>.Instance.CurrentScreen;
        }

        [Fact]
        public void FacebookConnectsTheGuestsProgressAndDisconnectLogsBackInAsGuest()
        {
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();
            Assert.Equal("Disconnected", FacebookButton(settings));

            // Connecting keeps the same server user and adds the Facebook user id to its logins,
            // so the guest's progress carries over.
            settings.FacebookClicked();
            settings = ConfirmReload();

            Assert.Equal("Connected", FacebookButton(settings));
            Assert.Equal(Common.Types.LoginInfoKind.Facebook, CredentialsManager.ActiveInfoKind);
            Assert.Equal(server.State.User.Id, AccountState.User.Id);
            Assert.Contains(Facebook.Unity.FB.UserId, server.State.User.Logins);

            // The second click disconnects. The game logs back in as a guest on the same server
            // user.
            settings.FacebookClicked();
            settings = ConfirmReload();

            Assert.Equal("Disconnected", FacebookButton(settings));
            Assert.Equal(Common.Types.LoginInfoKind.Guest, CredentialsManager.ActiveInfoKind);
            Assert.Equal(server.State.User.Id, AccountState.User.Id);
        }

        [Fact]
        public void FacebookOfAnotherAccountSwitchesToThatProgress()
        {
            // The first manager gets a login built from this device's id. The sign-in below then
            // finds an account other than the guest's, and the game asks which progress to keep.
            ManagerState other = server.State.Managers[0];
            other.Logins.Add("fb-" + SystemInfo.deviceUniqueIdentifier);
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();

            settings.FacebookClicked();
            Assert.True(EngineHost.RunUntil(() => Singleton<ScreensManager>.Instance.CurrentScreen is ChooseProgressScreen, 300));
            var choose = (ChooseProgressScreen)Singleton<ScreensManager>.Instance.CurrentScreen;
            Assert.Equal("Anna Kowal", Text(choose, "managerNameLabel"));
            // Switching progress reloads without a popup, so the same two waits as in
            // ConfirmReload are done here directly.
            choose.OnSwitchProgress();
            Assert.True(EngineHost.RunUntil(() => !Singleton<LoadingManager>.Instance.DoneLoading.Value, 300));
            Assert.True(EngineHost.RunUntil(() => Singleton<LoadingManager>.Instance.DoneLoading.Value && Singleton<ScreensManager>.Instance.CurrentScreen is MMASettingsScreen, 20000));
            EngineHost.RunFrames(2);
            settings = (MMASettingsScreen)Singleton<ScreensManager>.Instance.CurrentScreen;

            Assert.Equal("Connected", FacebookButton(settings));
            // The game is now on the other manager's account, and the next assertion checks that
            // the device id maps to it as well.
            Assert.Equal(other.Id, AccountState.User.Id);
            // The guest's device joins the progress switched to.
            Assert.Equal(other.Id, server.State.AccountOf(SystemInfo.deviceUniqueIdentifier));
        }

        [Fact]
        public void GameServiceOfAnotherAccountKeepsThisProgress()
        {
            ManagerState other = server.State.Managers[0];
            // The game-service login is put on another manager. Choosing to keep progress must
            // leave the game on its own account and move the login to it.
            string serviceId = "gs-" + SystemInfo.deviceUniqueIdentifier;
            other.Logins.Add(serviceId);
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();
            Assert.Equal("Disconnected", Text(settings, "gamePlayButtonLabel"));

            settings.OnServiceSignIn();
            Assert.True(EngineHost.RunUntil(() => Singleton<ScreensManager>.Instance.CurrentScreen is ChooseProgressScreen, 300));
            ((ChooseProgressScreen)Singleton<ScreensManager>.Instance.CurrentScreen).OnKeepProgress();
            settings = ConfirmReload();

            Assert.Equal("Connected", Text(settings, "gamePlayButtonLabel"));
            Assert.Equal(server.State.User.Id, AccountState.User.Id);
            Assert.Equal(server.State.User.Id, server.State.AccountOf(serviceId));
        }

        [Fact]
        public void RefusedSignInLeavesTheGuestAsItWas()
        {
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();
            // Set after the screen opens, so only this sign-in is refused.
            Facebook.Unity.FB.RefuseLogIn = true;

            settings.FacebookClicked();
            EngineHost.RunFrames(10);

            // A refused sign-in must show the error, hide the loading animation and leave the
            // guest disconnected. No login may be added on the server.
            Assert.Equal("Could not connect to Facebook.", PopupText());
            Assert.Equal("Disconnected", FacebookButton(settings));
            Assert.Equal(Common.Types.LoginInfoKind.Guest, CredentialsManager.ActiveInfoKind);
            Assert.False(Singleton<PopupSystem>.Instance.IsLoadingAnimationActive());
            Assert.Empty(server.State.User.Logins);
        }

        [Fact]
        public void SettingsShowTheAccountAndVersionLinkTheDeviceClearIconsAndOpenHelp()
        {
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();
            Assert.Equal(server.State.User.Id.ToString(), Text(settings, "idLabel"));
            Assert.Equal("Manager", Text(settings, "userNameLabel"));
            Assert.Equal(Common.Constants.VersionConstants.DisplayVersion, Text(settings, "versionLabel"));

            // Exactly one device-linking component must be added under the settings screen.
            settings.LinkClicked();
            Assert.Single(settings.GetComponentsInChildren<Common.Utils.LinkDevice>());

            // The folder is created first so the test can see it removed.
            string icons = Path.Combine(Application.persistentDataPath, "Icons");
            Directory.CreateDirectory(icons);
            // ClearIcons only asks. The folder must still exist until Yes is clicked on the popup.
            settings.ClearIcons();
            Assert.True(Directory.Exists(icons));
            Popup.YesBtnClicked();
            Assert.False(Directory.Exists(icons));

            settings.OnHelp();
            Assert.Equal(MMAScreen_Type.Help_HelpScreen, Singleton<ScreensManager>.Instance.CurrentScreen.ScreenType);
        }

        [Fact]
        public void TestPurchaseAnswersUnpaid()
        {
            StartToMainScreen();
            MMASettingsScreen settings = OpenSettings();

            // The test purchase ends with the unpaid answer, shown as "PurchaseFailed".
            settings.OnTestPurchase();

            Assert.Equal("PurchaseFailed", PopupText());
        }

        // The profile shows over a screen with a title bar (as the highscore lists have).
        private static ManagerProfile OpenProfile(long userId)
        {
            // The title bar panel is opened first, and the profile is then added under the UI
            // root. Init loads that manager's data from the server by id.
            Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            ManagerProfile profile = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject).AddComponent<ManagerProfile>();
            profile.Init(userId);
            return profile;
        }

        [Fact]
        public void ManagerProfileShowsThatManagersGymAndCareer()
        {
            StartToMainScreen();
            ManagerState other = server.State.Managers[0];

            ManagerProfile profile = OpenProfile(other.Id);
            // The name label stays empty until the profile data arrives, so a non-empty name marks
            // the load as done.
            Assert.True(EngineHost.RunUntil(() => Text(profile, "managerNameLabel") != "", 300));

            // Each label is checked against its value in the same order. The fighter count comes
            // from that manager's fighters on the server.
            Assert.Equal(new[] { "Anna Kowal", "Northside MMA", "340", "(410)", "52000", "180", "36", other.Fighters.Count.ToString() },
                new[] { "managerNameLabel", "gymNameLabel", "currentRankLabel", "bestRankLabel", "cashLabel", "prestigeLabel", "membersLabel", "fightersLabel" }.Select(label => Text(profile, label)));
            // The flag must be the sprite FighterHelper gives for the manager's nationality.
            Assert.Equal(Singleton<Assets.Common.Helpers.FighterHelper>.Instance.GetFlagSpriteName(other.Nationality), Field<UISprite>(profile, "flag").spriteName);
            Assert.Equal("GymPreRenders_2", Field<UISprite>(profile, "gymType").spriteName);
        }

        [Fact]
        public void VisitingAManagersGymLoadsItWithItsItems()
        {
            StartToMainScreen();
            ManagerProfile profile = OpenProfile(server.State.Managers[0].Id);
            Assert.True(EngineHost.RunUntil(() => Text(profile, "managerNameLabel") != "", 300));

            // Visiting must open the visit screen with that manager's names and load a gym whose
            // items are exactly item 8001.
            profile.VisitPressed();
            Assert.True(EngineHost.RunUntil(() => Singleton<ScreensManager>.Instance.CurrentScreen is GymVisitScreen, 300));

            var visit = (GymVisitScreen)Singleton<ScreensManager>.Instance.CurrentScreen;
            Assert.Equal("Anna Kowal", Text(visit, "managerNameLabel"));
            Assert.Equal("Northside MMA", Text(visit, "gymNameLabel"));
            GymType gym = Singleton<GymDesignManager>.Instance.CurrentGym;
            Assert.Equal(new[] { 8001L }, gym.ItemsInGym);
            // Unity's == reports a destroyed object as null, so the profile must be gone after the
            // visit opens.
            Assert.True(profile == null);
        }

        [Fact]
        public void FriendRequestIsSentToTheManager()
        {
            StartToMainScreen();
            ManagerProfile profile = OpenProfile(server.State.Managers[0].Id);

            // The server must store a friend entry toward that manager with status ReguestTo, and
            // the popup confirms the request.
            profile.AddFriend();
            Assert.True(EngineHost.RunUntil(() => PopupText() != null, 300));

            Assert.Equal("Friend request sent.", PopupText());
            Assert.Contains(server.State.Friends, f => f.UserId == server.State.Managers[0].Id && f.Status == (int)Common.Enums.FriendStatusType.ReguestTo);
        }

        [Fact]
        public void UnknownManagerShowsTheErrorAndClosesTheProfile()
        {
            StartToMainScreen();
            // No manager has id 999, so the error popup appears. After OK and one frame, the
            // profile must be destroyed.
            ManagerProfile profile = OpenProfile(999);
            Assert.True(EngineHost.RunUntil(() => PopupText() != null, 300));

            Assert.Equal("ManagerProfileInfoFailed", PopupText());
            Popup.OkBtnClicked();
            EngineHost.RunFrames(1);
            Assert.True(profile == null);
        }

        [Fact]
        public void RecruitingListsTheFightersToRecruitAndTheConfirmedOneJoinsMyGym()
        {
            StartToMainScreen();
            // The recruit screen is built directly under the UI root. Init runs before Open.
            RecruitFighterScreen recruit = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject).AddComponent<RecruitFighterScreen>();
            recruit.Init();
            recruit.Open();
            UIGrid grid = Field<UIGrid>(recruit, "fightersGrid");
            // The wait is for the first row, then ten frames let the grid finish filling.
            Assert.True(EngineHost.RunUntil(() => grid.GetComponentsInChildren<FighterInformationElements>().Length > 0, 300));
            EngineHost.RunFrames(10);

            FighterInformationElements[] rows = grid.GetComponentsInChildren<FighterInformationElements>();
            // The rows must list exactly the server's unrecruited fighters, in the same order.
            Assert.Equal(server.State.Fighters.Where(f => !f.IsRecruited).Select(f => f.Id), rows.Select(r => r.FighterBase.ID));
            // Single also requires that exactly one fighter is left to recruit.
            rows.Single().OnClick();
            Assert.Equal("Recruit Kenji?", PopupText());
            Popup.YesBtnClicked();
            Assert.True(EngineHost.RunUntil(() => PopupText() != null, 300));

            Assert.Equal("Kenji joined your gym!", PopupText());
            // The server must mark fighter 504 as recruited, and the client gym must own it with
            // the loading animation hidden.
            Assert.True(server.State.Fighters.Single(f => f.Id == 504).IsRecruited);
            Assert.Contains(504L, Singleton<GymManager>.Instance.Gym.OwnedFighters.Keys);
            Assert.False(Singleton<PopupSystem>.Instance.IsLoadingAnimationActive());

            // A fighter already in the gym is refused.
            Popup.OkBtnClicked();
            // rows was read before the recruit, so First() is the fighter just recruited. The
            // server refuses it, and the popup shows the message for FighterRecruitFailed.
            rows.First().OnClick();
            Popup.YesBtnClicked();
            Assert.True(EngineHost.RunUntil(() => PopupText() != null, 300));
            Assert.Equal(OperationErrorHandler.GetErrorMessage((short)Common.Operations.CustomErrorCode.FighterRecruitFailed), PopupText());
            Assert.False(Singleton<PopupSystem>.Instance.IsLoadingAnimationActive());
        }

        [Fact]
        public void FinancesListTheCashIncomePosts()
        {
            StartToMainScreen();
            ManagerAdmin admin = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject).AddComponent<ManagerAdmin>();

            // The posts are built without opening the admin screen.
            admin.InitializePosts();

            ManagerAdminPost[] posts = Field<UIGrid>(admin, "cashIncome").GetComponentsInChildren<ManagerAdminPost>();
            // The cash income grid must hold exactly these four posts in this order, each valued
            // at 100.
            Assert.Equal(new[] { "Member Fee", "Events", "Fighting", "Total" }, posts.Select(p => Text(p, "nameLabel")));
            Assert.All(posts, p => Assert.Equal("100", Text(p, "valueLabel")));
            // Only the Events post is highlighted.
            Assert.Equal(new[] { false, true, false, false }, posts.Select(p => Field<GameObject>(p, "highlight").activeSelf));
        }

        [Fact]
        public void FirstStartChoosesQualityByMemoryAndAppliesItsFrameRateAndShadows()
        {
            // The memory size is static engine state, so it is saved and restored in the finally
            // block even if an assertion fails.
            int memory = EngineSettings.SystemMemorySize;
            try
            {
                // The test checks three devices. 1024 must give LOW at 30 frames per second, 2048
                // MEDIUM at 60, and 4096 HIGH at 60.
                foreach (var device in new[] { Tuple.Create(1024, QualitySettingLevels.LOW, 30), Tuple.Create(2048, QualitySettingLevels.MEDIUM, 60), Tuple.Create(4096, QualitySettingLevels.HIGH, 60) })
                {
                    // Each device disconnects and moves to a new data path, so the game starts
                    // without a saved quality.
                    PhotonNetwork.Disconnect();
                    NewDevice();
                    EngineSettings.SystemMemorySize = device.Item1;
                    StartToMainScreen();

                    GameManager game = Singleton<GameManager>.Instance;
                    Assert.Equal(device.Item2, game.currentQuality);
                    Assert.Equal((int)device.Item2, PlayerPrefs.GetInt("QualitySettings"));
                    Assert.Equal(device.Item3, Application.targetFrameRate);
                    // Dynamic shadows must be on for the gym and the fight at HIGH only.
                    bool shadows = device.Item2 == QualitySettingLevels.HIGH;
                    Assert.Equal(shadows, game.UseDynamicShadowsOnGym());
                    Assert.Equal(shadows, game.UseDynamicShadowsOnFight());
                }
            }
            finally
            {
                EngineSettings.SystemMemorySize = memory;
            }
        }

        [Fact]
        public void MeasuringSystemIsAmericanForTheUsersNationalitiesThatUseIt()
        {
            // The nationality is set on the server before start, and the game must choose the
            // American system from it.
            server.State.User.Nationality = 4;
            StartToMainScreen();
            GameManager game = Singleton<GameManager>.Instance;
            Assert.Equal(MeasuringSystem.AMERICAN, game.chosenMeasuringSystem);

            // The system must follow AccountState.User whenever it is replaced. Nationality 17
            // gives AMERICAN and nationality 1 gives EUROPEAN.
            AccountState.User = new UserInfo(new Common.Operations.RequestAndResponse.UserInfoResponse(1, "m", 0, null, new Zadzen.Operations.DataTransferObjects.LoginInfoDTO[0], 17));
            Assert.Equal(MeasuringSystem.AMERICAN, game.chosenMeasuringSystem);
            AccountState.User = new UserInfo(new Common.Operations.RequestAndResponse.UserInfoResponse(1, "m", 0, null, new Zadzen.Operations.DataTransferObjects.LoginInfoDTO[0], 1));
            Assert.Equal(MeasuringSystem.EUROPEAN, game.chosenMeasuringSystem);
            // With no user at all, the system must be EUROPEAN.
            AccountState.User = null;
            Assert.Equal(MeasuringSystem.EUROPEAN, game.chosenMeasuringSystem);
        }
    }
}
