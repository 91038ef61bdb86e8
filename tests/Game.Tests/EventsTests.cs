using System.Linq;
using System.Threading;
using Common.Enums;
using Common.Types;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Server events of finished trainings and rests, gym members and light as the gym loads, quest navigation and the quests badge.</summary>
    [Collection("Engine")]
    public class EventsTests : GameTest
    {
        public override void Dispose()
        {
            // Restored because the members test stretches frames to half a second.
            EngineHost.FrameSeconds = 1f / 30f;
            base.Dispose();
        }

        [Fact]
        public void TrainingAndRestEndingWhileTheGameRunsBecomeUnreadMessages()
        {
            StartGame();
            EventsManager events = Singleton<EventsManager>.Instance;
            int serverNow = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Both edits are made under the state's lock, so nothing else holding it sees one
            // without the other.
            lock (server.State)
            {
                // Rafael's training with Mike Boxer (40 minutes) and Ivan's rest end in a second.
                server.State.Trainings[0].Created = serverNow - 2400 + 1;
                server.State.RestsEnd[502] = serverNow + 1;
            }

            // The end times are wall-clock Unix seconds, so real time has to pass. Each frame
            // sleeps 10 ms, so 500 frames give at least 5 seconds.
            Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(10); return events.Messages.Count == 2; }, 500));
            Assert.Equal(new[] { "Rafael has finished training with Mike Boxer.", "Ivan has finished resting." }, events.Messages.Select(m => m.text));
            Assert.Equal(2, events.UnreadMessages.Count);
            // The ended rest also takes the fighter off the server's resting list.
            Assert.DoesNotContain(502L, server.State.RestingFighters);
        }

        [Fact]
        public void MembersWalkInTheLoadedGymAboutATenthOfThem()
        {
            StartGame();
            GymMembersManager members = Singleton<GymDesignManager>.Instance.CurrentGym.GymMembersManager;
            // Half-second frames let the time-driven arrival fall within the frame budgets below.
            EngineHost.FrameSeconds = 0.5f;
            // The members count stays the test's own: no stash tick moves it meanwhile.
            GoldStashManager.Instance.enabled = false;

            // A tenth of 20 members is 2: half of them are there as the gym loads, the other walks in.
            EngineHost.RunFrames(1);
            Assert.Single(members.GetGymMembers());
            Assert.True(EngineHost.RunUntil(() => members.GetGymMembers().Count == 2, 200));
            // A hundred more frames bring no third member, so two is where the count settles.
            EngineHost.RunFrames(100);
            Assert.Equal(2, members.GetGymMembers().Count);

            // Lowering the members count thins the gym down to one member.
            AccountState.User.Members.Count = 5;
            Assert.True(EngineHost.RunUntil(() => members.GetGymMembers().Count == 1, 400));
        }

        // The game started anew on this device (its PlayerPrefs kept).
        private void Restart()
        {
            // Disconnect first, so the new GameManager connects afresh after the engine reset.
            PhotonNetwork.Disconnect();
            EngineHost.Reset();
            new GameObject("GameManager").AddComponent<GameManager>();
            // A full load takes many frames, hence the large budget.
            Assert.True(EngineHost.RunUntil(() => MainScreenOpen() && Singleton<LoadingManager>.Instance.DoneLoading.Value, 20000));
        }

        private static void AssertGymLight(bool on, LightShadows shadows)
        {
            Light light = Singleton<GymDesignManager>.Instance.CameraManager.GymLight;
            Assert.Equal(on, light.enabled);
            Assert.Equal(shadows, light.shadows);
        }

        [Fact]
        public void GymLightAndShadowsFollowTheQualityAsTheGymLoads()
        {
            // Only the server is started here, since Restart starts the game itself.
            server.Start();
            PlayerPrefs.SetInt("QualitySettings", (int)QualitySettingLevels.LOW);
            Restart();
            AssertGymLight(false, LightShadows.None);

            // Changed to HIGH in Settings: the next start's gym has it.
            var settings = (MMASettingsScreen)Screens.OpenNewBundleScreen(MMAScreen_Type.Settings_Settings);
            EngineHost.RunFrames(2);
            // The slider is set to 1, its top end, which the Settings comment above calls HIGH.
            settings.GetComponentsInChildren<UISlider>(true).First(s => s.name == "qualitySlider").value = 1f;
            settings.OnQuality();
            Screens.OpenMainScreen();
            // The running gym changes at once, not only on the next start.
            AssertGymLight(true, LightShadows.Soft);
            Restart();
            AssertGymLight(true, LightShadows.Soft);

            // MEDIUM, like LOW, leaves the light off with no shadows.
            PlayerPrefs.SetInt("QualitySettings", (int)QualitySettingLevels.MEDIUM);
            Restart();
            AssertGymLight(false, LightShadows.None);
        }

        // A quest of the action, to recruit Kim Striker, whose navigation leads to the trainer shop: its navigate
        // button tapped on its row of the quests screen (the quests tile), then the shop opened.
        private ShopTrainers NavigateToTheShop(QuestAction action)
        {
            // The quest under key 5 names trainer 4 and ends with the action under test.
            server.State.Storage[(byte)StorageKeyType.Quests][5] = JArray.Parse("[1, 'Trainer', 'Recruit a trainer.', 1, [4], [], '1002,50', " + (int)action + "]");
            server.State.Quests.Add(new GameServerStandIn.QuestState { StorageQuestId = 5, QuestStatus = (byte)QuestStatus.InProgress });
            StartGame();
            // Tile index 3 is the quests tile.
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_Index).GetComponentsInChildren<GIBigSelect>()[3].OnGridElementClicked();
            var row = Screens.CurrentScreen.GetComponentsInChildren<AchievementElement>(true).Single(r => r.questData.StorageQuestId == 5);

            row.ActivateNavigation();
            Assert.True(MainScreenOpen());
            var shop = (ShopTrainers)Screens.OpenNewBundleScreen(MMAScreen_Type.Shop_Trainers);
            shop.Init(false);
            return shop;
        }

        [Fact]
        public void QuestNavigationHighlightsTheQuestsTrainersWhenTheShopOpens()
        {
            // The coach is hired: no coach to recruit.
            server.State.Trainers.Add(3);
            ShopTrainers shop = NavigateToTheShop(QuestAction.RecruitFreeTrainer);

            // Rows keyed by trainer id. Trainer 4 is the one listed in the quest.
            var rows = shop.GetComponentsInChildren<TrainerElements>(true).ToDictionary(r => r.TrainerId);
            Assert.True(rows[4].highlighting.gameObject.activeSelf);
            Assert.Equal("Free", Text(rows[4], "trainingCost"));
            Assert.False(rows[5].highlighting.gameObject.activeSelf);
            Assert.Equal("3000", Text(rows[5], "trainingCost"));
        }

        [Fact]
        public void QuestNavigationEndsWhenTheShopHasACoachToRecruit()
        {
            ShopTrainers shop = NavigateToTheShop(QuestAction.RecruitTrainer);

            Assert.False(shop.ShowingNavigation);
            Assert.All(shop.GetComponentsInChildren<TrainerElements>(true), r => Assert.False(r.highlighting.gameObject.activeSelf));
            // A NavigationId of 0 means no navigation is going on.
            Assert.Equal(0, NavigationQuestsManager.Instance.NavigationId);
        }

        [Fact]
        public void QuestsTileCountsTheQuestsNotSeenYet()
        {
            StartGame();
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            GIBigSelect[] tiles = Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>();
            UILabel[] badges = tiles.Select(t => Field<UILabel>(t, "notificationLabel")).ToArray();
            // Only the quests tile has a badge, and both unseen quests count in it.
            Assert.Equal(new[] { false, false, false, true }, badges.Select(b => b.gameObject.activeSelf));
            Assert.Equal("2", badges[3].text);

            // The quests list shows them: seen.
            tiles[3].OnGridElementClicked();
            Screens.OpenMainScreen();
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            // The screen is opened anew, so its tiles are looked up again and not reused from the
            // earlier instance.
            Assert.False(Field<UILabel>(Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>()[3], "notificationLabel").gameObject.activeSelf);
        }
    }
}
