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
    public class SettingsTests : IDisposable
    {
        private readonly GameServer server = new GameServer();

        public SettingsTests()
        {
            NewDevice();
        }

        public void Dispose()
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
            Facebook.Unity.FB.RefuseLogIn = false;
            PhotonNetwork.Disconnect();
            if (server.PhotonPort != 0) server.Stop();
            EngineHost.Reset();
        }

        private static void NewDevice()
        {
            EngineHost.Reset();
            EngineSettings.PersistentDataPath = Path.Combine(Path.GetTempPath(), "mma-tests-" + Guid.NewGuid().ToString("N"));
        }

        private void StartToMainScreen()
        {
            if (server.PhotonPort == 0) server.Start();
            new GameObject("GameManager").AddComponent<GameManager>();
            Assert.True(EngineHost.RunUntil(MainScreenOpen, 20000));
        }

        private static bool MainScreenOpen()
        {
            MMAScreen screen = Singleton<ScreensManager>.Instance.CurrentScreen;
            return screen != null && screen.ScreenType == MMAScreen_Type.Main && Singleton<LoadingManager>.Instance.DoneLoading.Value;
        }

        private void Restart()
        {
            PhotonNetwork.Disconnect();
            EngineHost.Reset();
            StartToMainScreen();
        }

        private static MMASettingsScreen OpenSettings()
        {
            var settings = (MMASettingsScreen)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Settings_Settings);
            EngineHost.RunFrames(2);
            return settings;
        }

        private static MessagePopup Popup
        {
            get { return Field<MessagePopup>(Singleton<PopupSystem>.Instance, "messagePopup"); }
        }

        private static string PopupText()
        {
            return Popup.gameObject.activeSelf ? Text(Popup, "textLabel") : null;
        }

        /// <summary>The widget a screen filled, read back from its (private) serialized field.</summary>
        private static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new ArgumentException(name);
        }

        private static string Text(object owner, string label)
        {
            return Field<UILabel>(owner, label).text;
        }

        [Fact]
        public void QualitySliderShowsTheSavedLevelAndANewLevelIsSavedAndAppliedOnClose()
        {
            server.Start();
            PlayerPrefs.SetInt("QualitySettings", (int)QualitySettingLevels.MEDIUM);
            StartToMainScreen();
            Light light = Singleton<GymDesignManager>.Instance.CameraManager.GymLight;

            MMASettingsScreen settings = OpenSettings();
            UISlider slider = Field<UISlider>(settings, "qualitySlider");
            Assert.Equal(0.5f, slider.value);
            slider.value = 1f;
            settings.OnQuality();
            Singleton<ScreensManager>.Instance.OpenMainScreen();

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

            Restart();
            settings = OpenSettings();
            Assert.Equal("Off", Text(settings, "musicLabel"));
            Assert.Equal("Off", Text(settings, "sfxLabel"));
            Assert.Equal(1, Singleton<AudioManager>.Instance.playerPrefsIsMusicMuted);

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

            settings.LanguageClicked();
            EngineHost.RunFrames(10);
            Assert.Equal("Spanish", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Equal("Español", Text(settings, "languageLabel"));
            Assert.Equal("Ajustes", I2.Loc.ScriptLocalization.Screens_Titles.settings);

            settings = OpenSettings();
            Assert.Equal("Sí", Text(settings, "musicLabel"));
            DropDownGrid languages = Field<DropDownGrid>(settings, "languageDropdown");
            languages.ToggleOpen();
            Field<System.Collections.Generic.List<DropdownGridItem>>(languages, "gridElements").Single(item => item.GetValue().Value == "English").OnClick();
            Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Equal("English", PlayerPrefs.GetString("Language"));
            Assert.Equal("English", Text(settings, "languageLabel"));
        }

        [Fact]
        public void FinancesListTheCashIncomePosts()
        {
            StartToMainScreen();
            ManagerAdmin admin = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject).AddComponent<ManagerAdmin>();

            admin.InitializePosts();

            ManagerAdminPost[] posts = Field<UIGrid>(admin, "cashIncome").GetComponentsInChildren<ManagerAdminPost>();
            Assert.Equal(new[] { "Member Fee", "Events", "Fighting", "Total" }, posts.Select(p => Text(p, "nameLabel")));
            Assert.All(posts, p => Assert.Equal("100", Text(p, "valueLabel")));
            Assert.Equal(new[] { false, true, false, false }, posts.Select(p => Field<GameObject>(p, "highlight").activeSelf));
        }

        [Fact]
        public void FirstStartChoosesQualityByMemoryAndAppliesItsFrameRateAndShadows()
        {
            int memory = EngineSettings.SystemMemorySize;
            try
            {
                foreach (var device in new[] { Tuple.Create(1024, QualitySettingLevels.LOW, 30), Tuple.Create(2048, QualitySettingLevels.MEDIUM, 60), Tuple.Create(4096, QualitySettingLevels.HIGH, 60) })
                {
                    PhotonNetwork.Disconnect();
                    NewDevice();
                    EngineSettings.SystemMemorySize = device.Item1;
                    StartToMainScreen();

                    GameManager game = Singleton<GameManager>.Instance;
                    Assert.Equal(device.Item2, game.currentQuality);
                    Assert.Equal((int)device.Item2, PlayerPrefs.GetInt("QualitySettings"));
                    Assert.Equal(device.Item3, Application.targetFrameRate);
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
            server.State.User.Nationality = 4;
            StartToMainScreen();
            GameManager game = Singleton<GameManager>.Instance;
            Assert.Equal(MeasuringSystem.AMERICAN, game.chosenMeasuringSystem);

            AccountState.User = new UserInfo(new Common.Operations.RequestAndResponse.UserInfoResponse(1, "m", 0, null, new Zadzen.Operations.DataTransferObjects.LoginInfoDTO[0], 17));
            Assert.Equal(MeasuringSystem.AMERICAN, game.chosenMeasuringSystem);
            AccountState.User = new UserInfo(new Common.Operations.RequestAndResponse.UserInfoResponse(1, "m", 0, null, new Zadzen.Operations.DataTransferObjects.LoginInfoDTO[0], 1));
            Assert.Equal(MeasuringSystem.EUROPEAN, game.chosenMeasuringSystem);
            AccountState.User = null;
            Assert.Equal(MeasuringSystem.EUROPEAN, game.chosenMeasuringSystem);
        }
    }
}
