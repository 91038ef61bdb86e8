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
