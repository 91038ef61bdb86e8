using System.Collections.Generic;
using System.Linq;
using Assets.Common.Helpers;
using Assets.Scripts.Graphics.Other;
using Assets.Scripts.Helper;
using Assets.Scripts.User;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.Handlers;
using Common.Types;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Common;
using Zadzen.DataModels;
using Zadzen.Storage;

namespace Game.Tests
{
    /// <summary>Training and trainers: the game started against the server stand-in, then the calls the training screen's taps make.</summary>
    [Collection("Engine")]
    public class TrainingTests : GameTest
    {
        /// <summary>
        /// Read from the GymManager singleton on every access, so it always shows the gym the game
        /// loaded during StartGame.
        /// </summary>
        private static Gym Gym
        {
            get { return Singleton<GymManager>.Instance.Gym; }
        }

        // The game at its main screen; the user's cash as the server holds it.
        private void StartWithServerCash()
        {
            StartGame();
            // Overwrites each client item with the server's count for the same id. Without this,
            // the cash and token checks below could compare two different balances.
            foreach (var item in server.State.User.Items)
            {
                AccountState.User.GetItem(item.Key).Count = item.Value;
            }
        }

        // A training screen element as its grid makes it: a new item under the grid, its widgets blank placeholders.
        private static T Element<T>() where T : TrainingScreenElement
        {
            // The object has no parent, so Label looks only under this element's own children.
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        private static string Label(Component owner, string field)
        {
            // Passing true includes inactive children, so a label under a hidden widget is still
            // found. First throws if no child has that name, which fails the test.
            return owner.GetComponentsInChildren<UILabel>(true).First(l => l.name == field).text;
        }

        private static MessagePopup Popup
        {
            // The message popup is found by its child name on every access; tests read its text
            // and press Yes through it.
            get { return Singleton<PopupSystem>.Instance.transform.Find("messagePopup").GetComponent<MessagePopup>(); }
        }

        private static List<TrainerElements> Rows(ShopTrainers shop)
        {
            // Includes inactive rows and keeps hierarchy order, which the tests treat as display
            // order.
            return shop.GetComponentsInChildren<TrainerElements>(true).ToList();
        }

        // The fighter's skills as his information shows them, loaded before his training ends.
        private static void LoadSkills(FighterInfo fighter)
        {
            // Set by the load callback; RunUntil runs frames until it is true, and the assert
            // fails if the 600 limit is reached first.
            bool loaded = false;
            Gym.LoadSingleAdditionalDTO(fighter, () => loaded = true);
            Assert.True(EngineHost.RunUntil(() => loaded, 600));
        }

        [Fact]
        public void TrainersToHireSortedByTierWithPricesComparedWithAFighterAndOpened()
        {
            StartWithServerCash();
            var shop = (ShopTrainers)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Shop_Trainers);
            // false lists trainers for hire rather than coaches; the ten frames let the grid fill
            // its rows.
            shop.Init(false);
            EngineHost.RunFrames(10);

            // Not hired, not coaches: Kim Striker (tier 1), Joe Kicker (tier 3).
            List<TrainerElements> rows = Rows(shop);
            Assert.Equal(new short[] { 4, 5 }, rows.Select(r => r.TrainerId));
            Assert.Equal("JOE KICKER", Label(rows[1], "trainerName"));
            Assert.Equal("Boxing", Label(rows[1], "discipline"));
            Assert.Equal("3000", Label(rows[1], "trainingCost"));
            Assert.Equal("10", Label(rows[1], "tokenCost"));
            Assert.Equal("35", Label(rows[1], "TotalSkillPointsLabel"));
            // The trainer has one skill stat row, and its caption sits in a child label that is
            // also named trainerName.
            Assert.Equal(new[] { "STR:" }, rows[1].skillStats.Select(stat => Label(stat, "trainerName")));

            // Compared with Rafael Costa (skill 1: 10 of 100 against the trainer's 35).
            shop.transform.Find("dropDown").GetComponent<UIPopupList>().value = "Rafael Costa";
            // Setting the dropdown value alone does nothing until CompareFighterChosen runs. The
            // rows are rebuilt afterwards, so Rows is read again on each frame until the
            // comparison is attached.
            shop.CompareFighterChosen();
            Assert.True(EngineHost.RunUntil(() => (rows = Rows(shop)).Count == 2 && rows[1].compareFighter != null, 600));
            DualProgressBar bar = rows[1].skillStats[0].transform.Find("barAnchor").GetChild(0).GetComponent<DualProgressBar>();
            // Both bars are scaled to 100: the trainer's 35 gives 0.35 and the fighter's 10 gives
            // 0.10, checked to three decimals.
            Assert.Equal(0.35f, bar.value, 3);
            Assert.Equal(0.10f, bar.extraValue, 3);
            Assert.Equal("Rafael Costa", Label(shop, "compareNameLabel"));

            // Tapping the first (tier 1) row opens that trainer's shop info screen, which shows a
            // price of 1000.
            rows[0].OnItemClicked();
            ShopStaffItemInfo info = Assert.IsType<ShopStaffItemInfo>(Singleton<ScreensManager>.Instance.CurrentScreen);
            Assert.Equal(4, info.TrainerId);
            Assert.Equal("1000", Label(info, "price"));
        }

        [Fact]
        public void CoachesAndMyStaffWithoutPrices()
        {
            StartWithServerCash();
            var coaches = (ShopTrainers)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Shop_Trainers);
            // true lists coaches, and only trainer 3 qualifies.
            coaches.Init(true);
            Assert.Equal(new short[] { 3 }, Rows(coaches).Select(r => r.TrainerId));

            // The manager index's staff tile.
            Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Manager_Index);
            // Index 2 is the third big-select widget on the screen; tapping it opens the trainer
            // list as the user's own staff.
            Singleton<ScreensManager>.Instance.CurrentScreen.GetComponentsInChildren<GIBigSelect>()[2].OnGridElementClicked();
            ShopTrainers staff = Assert.IsType<ShopTrainers>(Singleton<ScreensManager>.Instance.CurrentScreen);
            List<TrainerElements> rows = Rows(staff);
            Assert.Equal(new short[] { 1, 2 }, rows.Select(r => r.TrainerId));
            // Hired staff show an empty training cost, because no price applies to them.
            Assert.Equal("", Label(rows[0], "trainingCost"));
            Assert.Equal("MIKE BOXER", Label(rows[0], "trainerName"));
        }

        [Fact]
        public void TrainingElementsShowTimeCostFeeCopiesAndStates()
        {
            // Added before the game starts so the client loads a second copy of the heavy bag.
            server.State.GymItems.Add(new GymItemState { Id = 7003, StorageItemId = 11 });
            StartWithServerCash();

            var training = Element<TrainingScreen_Training>();
            // Trainer id 2 with training type 2 from the storage grid; the element shows that
            // type's name.
            training.Init(2, Storage.GetGrid<TrainingTypeGSI>().Get(2), null, item => { });
            Assert.Equal("Wrestling", Label(training, "nameLabel"));

            // Sparring (60) + Ana Grappler's 40 minutes, less the heavy bag's 50%.
            var trainer = Element<TrainingScreen_Trainer>();
            trainer.Init(2, item => { }, (element, reset) => { }, 1, Gym.Items[7001]);
            Assert.Equal("Ana Grappler", Label(trainer, "nameLabel"));
            // (60 + 40) minutes halved by the heavy bag gives 50 minutes, shown as
            // minutes:seconds.
            Assert.Equal("50:00", Label(trainer, "timeCost"));
            Assert.Equal("400", Label(trainer.transform.Find("myCost"), "goldLabel"));
            trainer.SetState(State.selected);
            Assert.True(trainer.IsSelected());
            // Inactive hides the cost widget and blanks the time label.
            trainer.SetState(State.inactive);
            Assert.False(trainer.transform.Find("myCost").gameObject.activeSelf);
            Assert.Equal("", Label(trainer, "timeCost"));

            // Two heavy bags, one used by fighter 501's training: one of two free; Sparring + Mike Boxer's 20 minutes, less 50%.
            var equipment = Element<TrainingScreen_Equipment>();
            // Training type 1 with trainer 1 gives (60 + 20) × 50% = 40 minutes.
            equipment.Init(new List<long> { 7001, 7003 }, item => { }, (element, reset) => { }, null, 1, 1);
            Assert.Equal("Heavy Bag", Label(equipment, "nameLabel"));
            Assert.Equal("40:00", Label(equipment, "timeCost"));
            Assert.Equal("1/2", Label(equipment, "copyLabel"));
            // The free copy 7003 is moved ahead of 7001, which fighter 501 is using.
            Assert.Equal(new long[] { 7003, 7001 }, equipment.Items);

            var fighter = Element<TrainingScreen_Fighter>();
            fighter.Init(Gym.AllFighters[503], item => { }, (element, reset) => { }, null);
            Assert.Equal("Tom Hale", Label(fighter, "nameLabel"));
            fighter.SetSelected(true);
            Assert.True(fighter.IsSelected());
        }

        [Fact]
        public void EquipmentCopyWhoseTrainingFinishedIsCollectedFirst()
        {
            // Both heavy bags in use: 7001 by fighter 501's finished training, 7003 by Tom Hale's sparring, just begun.
            server.State.GymItems.Add(new GymItemState { Id = 7003, StorageItemId = 11 });
            // Created now, so Tom's training on 7003 is far from over, while fighter 501's
            // training on 7001 from the default server state is already finished.
            server.State.Trainings.Add(new TrainingState { FighterId = 503, StorageTrainingId = 1, GymItemId = 7003, StorageTrainerId = 2, Created = CustomDate.Now });
            StartWithServerCash();
            bool? reset = null;
            var equipment = Element<TrainingScreen_Equipment>();
            equipment.Init(new List<long> { 7003, 7001 }, item => { }, (e, r) => reset = r, null, null, null);
            Assert.Equal("0/2", Label(equipment, "copyLabel"));
            // Neither copy is free, and the copy with the finished training moves to the front so
            // a tap collects it.
            Assert.Equal(new long[] { 7001, 7003 }, equipment.Items);

            // A tap collects 7001's finished training. Only 7001 is released, and Tom keeps
            // training on 7003.
            equipment.OnGridElementClicked();
            Assert.True(EngineHost.RunUntil(() => reset.HasValue, 600));
            Assert.Equal("Rafael has finished training with Mike Boxer.", Label(Popup, "textLabel"));
            Assert.False(Gym.Items[7001].InUse);
            Assert.True(Gym.AllFighters[503].IsTraining);
        }

        [Fact]
        public void FinishedTrainingIsCollectedAndRaisesTheFightersSkills()
        {
            StartWithServerCash();
            FighterInfo fighter = Gym.AllFighters[501];
            Assert.True(fighter.IsTraining);
            LoadSkills(fighter);
            bool? reset = null;
            var element = Element<TrainingScreen_Fighter>();
            element.Init(fighter, item => { }, (e, r) => reset = r, null);

            element.OnGridElementClicked();
            // reset is set by the element's reset callback once the collection completes.
            Assert.True(EngineHost.RunUntil(() => reset.HasValue, 600));
            Assert.Equal("Rafael has finished training with Mike Boxer.", Label(Popup, "textLabel"));

            // Sparring trains skills 1-3; trainer 1 adds up to 4 points, up to his values (20, 30, 9), fight skills within 60.
            Assert.Equal(new short[] { 14, 14, 9 }, new byte[] { 1, 2, 3 }.Select(id => fighter.Skills.Single(s => s.SkillId == id).SkillPoints));
            // The row's level bar reads the skill total the server holds, the training's points counted once.
            LevelBar bar = Field<LevelBar>(element, "LevelBar");
            // The server-side skill sum after collection. The client's simple DTO must equal it,
            // and the level bar's labels must match the level and points text computed from the
            // same total.
            int total = server.State.Fighters.Single(f => f.Id == 501).Skills.Values.Sum(p => p);
            Assert.Equal(total, fighter.fighterSimpleDTO.Skills);
            Assert.Equal(new[] { global::Common.Helpers.FighterSkillHelper.GetFighterLevel(total).ToString(), Singleton<GymManager>.Instance.SkillpointsLabel(total) }, new[] { Text(bar, "levelLabel"), Text(bar, "pointsLabel") });
            Assert.False(fighter.IsTraining);
            Assert.False(Gym.HiredTrainersDetailed[1].IsTraining);
            Assert.False(Gym.Items[7001].InUse);
            Assert.Empty(Singleton<TrainingHelper>.Instance.Trainings);
            Assert.Empty(server.State.Trainings);
            // The client's gold must equal the server's item 1002 count after collecting.
            Assert.Equal(server.State.User.Items[1002], AccountState.User.Gold.Count);
        }

        [Fact]
        public void RunningTrainingFinishedEarlyTakesTheFeeForTheTimeLeft()
        {
            // The training started 60 seconds ago, so the 40-minute (2400 s) training has at most
            // 2400 − 60 = 2340 s left. The lower bound allows for time spent starting the game.
            server.State.Trainings[0].Created = CustomDate.Now - 60;
            StartWithServerCash();
            FighterInfo fighter = Gym.AllFighters[501];
            // 60 minutes of sparring + 20 of the trainer, less the heavy bag's 50%: 40 minutes, one gone.
            Assert.InRange(Singleton<TrainingHelper>.Instance.GetTimeToFinish(501), 2300, 2340);
            ItemIdCount cost = TrainingCollectingFunctions.CalculateTrainerInterruptCost(1);
            // The fee is 20 of item 1001, whether it is looked up by trainer 1, fighter 501 or
            // heavy bag 7001, because all three refer to the same training.
            Assert.Equal(new ItemIdCount(1001, 20), cost);
            Assert.Equal(cost, TrainingCollectingFunctions.CalculateFighterInterruptCost(501));
            Assert.Equal(cost, TrainingCollectingFunctions.CalculateItemInterruptCost(7001));
            LoadSkills(fighter);
            bool? reset = null;
            var element = Element<TrainingScreen_Trainer>();
            element.Init(1, item => { }, (e, r) => reset = r, null, null);

            element.OnGridElementClicked();
            // The tap does not finish the training straight away; it first asks, and YesBtnClicked
            // confirms.
            Assert.Equal("This fighter is busy training.", Label(Popup, "textLabel"));
            Popup.YesBtnClicked();
            Assert.True(EngineHost.RunUntil(() => reset.HasValue, 600));

            // After the fee, the client's tokens and the server's item 1001 are both zero.
            Assert.Equal(0, AccountState.User.Tokens.Count);
            Assert.Equal(0, server.State.User.Items[1001]);
            Assert.Equal(14, fighter.Skills.Single(s => s.SkillId == 1).SkillPoints);
            Assert.Equal(server.State.Fighters.Single(f => f.Id == 501).Skills.Values.Sum(p => p), fighter.fighterSimpleDTO.Skills);
            Assert.False(fighter.IsTraining);
            Assert.False(Gym.HiredTrainersDetailed[1].IsTraining);
        }

        [Fact]
        public void RestingFinishedEarlyOrRefusedWithoutCash()
        {
            StartWithServerCash();
            FighterInfo fighter = Gym.AllFighters[502];
            Assert.True(fighter.IsResting);
            bool? reset = null;
            var element = Element<TrainingScreen_Fighter>();
            element.Init(fighter, item => { }, (e, r) => reset = r, null);

            // 499 is one short of the 500 fee, which the later drop from 20000 to 19500 shows.
            AccountState.User.Gold.Count = 499;
            element.OnGridElementClicked();
            Assert.Equal("Recover this fighter now?", Label(Popup, "textLabel"));
            Popup.YesBtnClicked();
            // Thirty frames give the request time to be refused. reset stays null and the server
            // still lists fighter 502 as resting.
            EngineHost.RunFrames(30);
            Assert.Equal("You don't have enough cash.", Label(Popup, "textLabel"));
            Assert.Null(reset);
            Assert.True(fighter.IsResting);
            Assert.Contains(502L, server.State.RestingFighters);

            AccountState.User.Gold.Count = 20000;
            element.OnGridElementClicked();
            Popup.YesBtnClicked();
            Assert.True(EngineHost.RunUntil(() => reset.HasValue, 600));
            Assert.False(fighter.IsResting);
            Assert.Equal(19500, AccountState.User.Gold.Count);
            Assert.Empty(server.State.RestingFighters);
        }

        [Fact]
        public void StatusWidgetCountsDownToReadyToCollect()
        {
            // Trainer 1's training (40 minutes) has 20 seconds left.
            server.State.Trainings[0].Created = CustomDate.Now - 2400 + 20;
            StartWithServerCash();
            var element = Element<TrainingScreen_Trainer>();
            element.Init(1, item => { }, (e, r) => { }, null, null);
            TrainerStatusUpdateWidget widget = element.GetComponent<TrainerStatusUpdateWidget>();

            EngineHost.RunFrames(2);
            Assert.Equal(StatusUpdateWidgetBase.Status.TRAININGLEFT, widget.GetStatus());
            // Twenty seconds or less remain, so the label reads between 00:00 and 00:19.
            Assert.Matches("^00:[01][0-9]$", widget.timeLabel.text);
            // The widget must switch by itself within 700 frames once the remaining time runs out.
            Assert.True(EngineHost.RunUntil(() => widget.GetStatus() == StatusUpdateWidgetBase.Status.READYTOCOLLECT, 700));
            Assert.Equal("Ready to collect", widget.timeLabel.text);
        }

        [Fact]
        public void TrainingRestingAndSuspensionEventsBecomeUnreadMessages()
        {
            StartWithServerCash();
            EventsManager events = Singleton<EventsManager>.Instance;
            int heard = 0;
            // Counts every event the manager raises, so it should match the number of messages
            // created.
            events.OnEventOccured += data => heard++;

            // Each event is JSON with a name that picks the message type and data holding the ids.
            // Messages are kept in call order.
            events.EventOccured(LitJson.JsonMapper.ToObject("{\"name\":\"Training\",\"data\":{\"fighter_id\":501,\"trainer_id\":1}}"));
            events.EventOccured(LitJson.JsonMapper.ToObject("{\"name\":\"Resting\",\"data\":{\"fighter_id\":502}}"));
            events.EventOccured(LitJson.JsonMapper.ToObject("{\"name\":\"SuspensionFinished\",\"data\":{\"fighter_id\":503}}"));

            Assert.Equal(new[] { "Rafael has finished training with Mike Boxer.", "Ivan has finished resting.", "Tom has finished resting." }, events.Messages.Select(m => m.text));
            Assert.Equal(new[] { EventsManager.MessageType.Training, EventsManager.MessageType.Resting, EventsManager.MessageType.SuspensionFinished }, events.Messages.Select(m => m.type));
            Assert.Equal(3, heard);
            // Marking one of the three messages read leaves two unread.
            events.Messages[0].isRead = true;
            Assert.Equal(2, events.UnreadMessages.Count);
        }

        [Fact]
        public void TrainerHelperGivesTrainingTypesAndTheTrainersOfferingThem()
        {
            StartWithServerCash();

            // Hired trainer 2 offers Sparring and Wrestling; the second of these lasts 90 minutes.
            Assert.Equal(new[] { "Sparring", "Wrestling" }, TrainerHelper.GetTrainingTypes(Gym.HiredTrainers[2]).Select(t => t.Name));
            Assert.Equal(90, TrainerHelper.GetTrainingTypes(Gym.HiredTrainers[2])[1].DurationInMinutes);
            Assert.Empty(TrainerHelper.GetTrainingTypes(null));
            // Sorted first, because the order of the gym's training types is not fixed by the
            // assertion.
            Assert.Equal(new short[] { 1, 2 }, TrainerHelper.GetAllGymTrainingTypes().OrderBy(t => t));
            // Trainers 1 and 2 are hired; of the others, only 3 offers wrestling.
            Assert.Equal(new short[] { 3 }, TrainerHelper.GetTrainerIds(new short[] { 2 }));
            // Training types 1 and 2 together give trainers 3, 4 and 5, leaving out the hired 1
            // and 2.
            Assert.Equal(new short[] { 3, 4, 5 }, TrainerHelper.GetTrainerIds(new short[] { 1, 2 }));
        }

        [Fact]
        public void StatisticsValuesSuccessPercentage()
        {
            var values = new StatisticsValues(10, 0, 0, true);
            // With nothing recorded the percentage is 0 rather than a division by zero.
            Assert.Equal(0f, values.GetSuccessesPercentage());

            values.SetSkillSuccess(new FighterMoveStatisticDTO(2, 1, 1));
            Assert.Equal(3, values.Attempts);
            // Three attempts give two thirds, rounded to four places. The exact float comparison
            // only passes if the method rounds that way.
            Assert.Equal(0.6667f, values.GetSuccessesPercentage());
            Assert.True(values.isProfessionalType);
            Assert.True(StatisticsValues.IsGenericSkill(18));
            Assert.False(StatisticsValues.IsGenericSkill(17));
        }
    }
}
