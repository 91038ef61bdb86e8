/*
 * Starts the game as the Player does and checks what start-up leaves behind in the client's
 * managers. Each test first sets up server.State or local storage, then starts and waits on a
 * condition, then compares the managers with the server's state. All tests share the Engine
 * collection, so xUnit runs them one after another rather than in parallel. That matters because
 * they touch Singleton managers and static state such as CustomDate.timeShift and AccountState.
 */
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start-up jobs, run as the Player runs them: GameManager on a new GameObject, frames, server stand-in.</summary>
    [Collection("Engine")]
    public class StartUpTests : GameTest
    {
        [Fact]
        public void StartReachesMainScreenWithTheServersGymAndSyncsTheClock()
        {
            // A shift of 500 is planted before start so the last assertion can see the clock sync
            // put it back to zero; left at zero, that check would pass with no sync at all.
            Zadzen.Common.CustomDate.timeShift = 500;
            Assert.True(Start(MainScreenOpen));

            Gym gym = Singleton<GymManager>.Instance.Gym;
            Assert.True(Singleton<LoadingManager>.Instance.DoneLoading.Value);
            // Assert.Equal on two sequences compares them element by element, so the owned
            // fighters' keys must come in the same order as the recruited fighters in the server's
            // list, not just as the same set.
            Assert.Equal(server.State.Fighters.Where(f => f.IsRecruited).Select(f => f.Id), gym.OwnedFighters.Keys);
            Assert.Equal((byte)server.State.Gym.CurrentGymType, gym.ChosenGymId);
            Assert.NotNull(Singleton<GymDesignManager>.Instance.CurrentGym);
            Assert.Equal(server.State.Quests.Count, Singleton<AchievementManager>.Instance.UserQuests.Count);
            // The cast throws if the current screen is not the MainScreen, which fails the test at
            // this line.
            Assert.Equal(server.State.Trainings.Count, ((MainScreen)Singleton<ScreensManager>.Instance.CurrentScreen).TrainingElements.Count);
            Assert.Equal(server.State.User.Id, AccountState.User.Id);
            // Community news may arrive after DoneLoading, so it is polled with its own limit.
            Assert.True(EngineHost.RunUntil(() => Singleton<NewsManager>.Instance.CommunityNews.Count > 0, 2000));
            Assert.True(EngineHost.RunUntil(() => Zadzen.Common.CustomDate.timeShift == 0, 200));
        }

        [Fact]
        public void LostConnectionAfterStartRejoinsTheRoom()
        {
            Assert.True(Start(MainScreenOpen));
            // The signed-in user object is kept so the wait below can recognise a fresh sign-in by
            // AccountState.User no longer being it.
            UserInfo signedIn = AccountState.User;
            bool lost = false;
            // With |= the flag stays true once a Disconnect status has been seen, even if later
            // statuses report reconnecting.
            Zadzen.Operations.CustomOperations.PhotonPeerListener.Instance.StatusChanged += status => lost |= status == Photon.StatusCode.Disconnect;

            server.DropConnections();

            Assert.True(EngineHost.RunUntil(() => lost && AccountState.User != signedIn, 20000));
            Assert.True(PhotonNetwork.connected);
            Assert.True(MainScreenOpen());
            Assert.Null(Singleton<PopupSystem>.Instance.ConnectionLostText);
        }

        [Fact]
        public void MaintenanceOpensTheMaintenanceScreenInstead()
        {
            // Set before Start so the first sign-in already sees maintenance; the wait only asks
            // for some screen to be open.
            server.State.Maintenance = true;
            server.State.MaintenanceEstimateTime = 30;

            Assert.True(Start(() => Singleton<ScreensManager>.Instance.CurrentScreen != null));

            MaintenanceScreen screen = Assert.IsType<MaintenanceScreen>(Singleton<ScreensManager>.Instance.CurrentScreen);
            Assert.Equal(30, screen.EstimateTime);
            Assert.False(Singleton<LoadingManager>.Instance.DoneLoading.Value);
        }

        [Fact]
        public void RejectedSignInStopsTheReconnects()
        {
            // A different device id makes the server refuse the sign-in.
            server.State.User.DeviceId = "another-device";
            int attempts = 0;
            // The original handler is kept and wrapped, so sign-ins still get the real answer and
            // are also counted; Interlocked keeps the count right if the handler runs on another
            // thread.
            OperationHandler authenticate = server.Handlers[Common.Operations.CustomOperationCode.Authenticate];
            server.Handlers[Common.Operations.CustomOperationCode.Authenticate] = (request, state) =>
            {
                System.Threading.Interlocked.Increment(ref attempts);
                return authenticate(request, state);
            };

            Assert.True(Start(() => CredentialsManager.IsAuthFailed));
            // The extra 300 frames give any retry time to happen; a count of exactly one means the
            // refusal ended the reconnects.
            EngineHost.RunFrames(300);

            Assert.Equal(1, attempts);
            Assert.False(Singleton<LoadingManager>.Instance.DoneLoading.Value);
        }

        [Fact]
        public void ReloadAskedAgainBeforeTheFirstRunsSignsInOnce()
        {
            int attempts = 0;
            OperationHandler authenticate = server.Handlers[Common.Operations.CustomOperationCode.Authenticate];
            server.Handlers[Common.Operations.CustomOperationCode.Authenticate] = (request, state) =>
            {
                System.Threading.Interlocked.Increment(ref attempts);
                return authenticate(request, state);
            };
            Assert.True(Start(MainScreenOpen));
            LoadingManager loading = Singleton<LoadingManager>.Instance;

            loading.ReloadGame();
            loading.ReloadGame();
            Assert.True(EngineHost.RunUntil(() => loading.DoneLoading.Value, 20000));
            EngineHost.RunFrames(300);
            // One sign-in at start plus one for the pair of ReloadGame calls gives 2, because the
            // second call, made before the first reload runs, must add none.
            Assert.Equal(2, attempts);

            loading.SplashReloadGame();
            EngineHost.RunFrames(30);
            loading.SplashReloadGame();
            Assert.True(EngineHost.RunUntil(() => loading.DoneLoading.Value, 20000));
            EngineHost.RunFrames(300);
            // Likewise the second SplashReloadGame, made 30 frames into the first, must add no
            // sign-in, so the count goes from 2 to 3.
            Assert.Equal(3, attempts);
        }

        [Fact]
        public void TrainingsSharingAFighterOrOfAnUnknownOneStillLoadRestsAndQuests()
        {
            TrainingState training = server.State.Trainings[0];
            // One added training shares the first training's fighter and the other names fighter
            // 999; quests and resting fighters must still load despite them.
            server.State.Trainings.Add(new TrainingState { FighterId = training.FighterId, StorageTrainingId = training.StorageTrainingId, GymItemId = training.GymItemId, StorageTrainerId = training.StorageTrainerId, Created = training.Created });
            server.State.Trainings.Add(new TrainingState { FighterId = 999, StorageTrainingId = training.StorageTrainingId, GymItemId = training.GymItemId, StorageTrainerId = training.StorageTrainerId, Created = training.Created });

            Assert.True(Start(MainScreenOpen));

            Assert.Equal(server.State.Quests.Count, Singleton<AchievementManager>.Instance.UserQuests.Count);
            Assert.True(Singleton<GymManager>.Instance.Gym.AllFighters[server.State.RestingFighters[0]].IsResting);
        }

        [Fact]
        public void TutorialStepFromTheServerKeepsThePlayerInTheTutorial()
        {
            server.State.User.ClientData = new byte[] { 3 };

            Assert.True(Start(() => Singleton<LoadingManager>.Instance.DoneLoading.Value));
            EngineHost.RunFrames(2);

            Assert.True(Singleton<TutorialManager>.Instance.isTutorial);
            Assert.Null(Singleton<ScreensManager>.Instance.CurrentScreen);
        }

        [Fact]
        public void NewVersionClearsTheLocalStorage()
        {
            PlayerPrefs.SetString("GameFullVersion", "0.0.1");
            string icons = Path.Combine(Application.persistentDataPath, "Icons");
            Directory.CreateDirectory(icons);
            File.WriteAllText(Path.Combine(icons, "face.png"), "x");
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "storage.dat"), "x");

            // Unity runs Awake and OnEnable inside AddComponent on an active GameObject, so the
            // version check and the clearing are done before the next line, with no frames run.
            new GameObject("GameManager").AddComponent<GameManager>();

            Assert.False(Directory.Exists(icons));
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "storage.dat")));
            Assert.Equal(Common.Constants.VersionConstants.Version, PlayerPrefs.GetString("GameFullVersion", null));
        }
    }
}
