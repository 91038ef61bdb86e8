/*
 * Drives the gym's gold stash, member sync, item trading, level caps and gym-versus-gym
 * notifications against the test server, each test starting the game through the shared base and
 * then calling the managers directly. Server-side results are read from server.State and
 * client-side ones from AccountState.User, so one assertion block checks both ends of a request. A
 * test that changes the engine's frame length relies on the overridden Dispose to restore it.
 */
using System;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class GymTests : GameTest
    {
        /// <summary>
        /// Runs before the base teardown: one test sets two-second frames, and the engine is shared
        /// by every test in the "Engine" collection, so the default of one thirtieth of a second is
        /// put back here whatever the test did.
        /// </summary>
        public override void Dispose()
        {
            EngineHost.FrameSeconds = 1f / 30f;
            base.Dispose();
        }

        [Fact]
        public void CollectGoldStashMovesTheStashToGoldAndResetsTheFakeStash()
        {
            StartGame();
            // The seeded stash of 300 is above the threshold of 50 (0.5 x 20 members x 5 minutes),
            // so collecting is allowed.
            Assert.Equal(300, AccountState.User.GoldStash.Count);
            Assert.True(GoldStashManager.Instance.EnoughToCollectGold());
            int told = 0;
            GoldStashManager.Instance.UpdateCurrencyItemsNotifier += () => told++;
            // Both running estimates are set to nonzero values so the assertions below can show
            // that a successful collect zeroes them.
            AccountState.User.FakeGoldStash = 40;
            AccountState.User.FakePopularity = -3;
            bool collected = false, failed = false;

            GoldStashManager.Instance.CollectGoldStash(() => collected = true, () => failed = true);

            // The request is answered over frames, so frames run until either callback fires, 300
            // frames at most.
            Assert.True(EngineHost.RunUntil(() => collected || failed, 300));
            Assert.True(collected);
            // The 300 stored and 600 counted since (60 minutes, the cap, of round(20 x 0.5) gold).
            Assert.Equal(20900, server.State.User.Item(GymHandlers.GoldId));
            // The server's stash is emptied and its 900 moved into gold, which puts the gold
            // before the collect at 20000.
            Assert.Equal(0, server.State.User.Item(GymHandlers.GoldStashId));
            Assert.Equal(0, AccountState.User.FakeGoldStash);
            Assert.Equal(0, AccountState.User.FakePopularity);
            // The currency notifier fires exactly once for the one successful collect.
            Assert.Equal(1, told);

            // The stash is now empty, so a second collect fails; its success callback would set
            // collected back to false, so collected staying true shows only the failure callback
            // ran.
            GoldStashManager.Instance.CollectGoldStash(() => collected = false, () => failed = true);
            Assert.True(EngineHost.RunUntil(() => failed, 300));
            Assert.True(collected);
        }

        [Theory]
        [InlineData(49, false)] // the threshold: 0.5 gold per member per minute x 20 members x 5 minutes
        [InlineData(300, true)]
        public void NoGoldToCollectBelowTheThresholdOrDuringTheTutorial(int stash, bool tutorial)
        {
            // The stash is set on the server before the game starts, so the client receives it in
            // its first load.
            server.State.User.Items[GymHandlers.GoldStashId] = stash;
            // In the tutorial case the stash of 300 is above the threshold, so only the tutorial
            // state set here can stop collecting.
            if (tutorial) server.State.User.ClientData = new byte[] { 3 };
            // Waits for loading to end rather than for the main screen, then runs two more frames
            // before reading the stash.
            Assert.True(Start(() => Singleton<LoadingManager>.Instance.DoneLoading.Value));
            EngineHost.RunFrames(2);

            Assert.Equal(stash, AccountState.User.GoldStash.Count);
            Assert.False(GoldStashManager.Instance.EnoughToCollectGold());
        }

        [Fact]
        public void EveryTwoMinutesTheStashPrestigeAndMembersMoveBetweenSyncs()
        {
            StartGame();
            int told = 0;
            GoldStashManager.Instance.UpdateCurrencyItemsNotifier += () => told++;
            // Each frame now advances the engine clock by two seconds: the 30 frames below are one
            // minute, and the 40 more allowed after them are 80 seconds.
            EngineHost.FrameSeconds = 2f;

            EngineHost.RunFrames(30);
            // No sync inside the first minute.
            Assert.Equal(0, told);
            // A sync arrives within the next 80 seconds, consistent with a two-minute period.
            Assert.True(EngineHost.RunUntil(() => told > 0, 40));

            // Since the server last counted (long ago): 60 minutes (the cap) of round(20 x 0.5) gold, up to the
            // stash limit; 2 hours (the cap) of round(20 x 0.1) prestige; popularity above the required 0, so no
            // member leaves.
            Assert.Equal(600, AccountState.User.FakeGoldStash);
            Assert.Equal(-4, AccountState.User.FakePopularity);
            Assert.Equal(20, AccountState.User.Members.Count);
            // The last calculation time has moved forward to within the last two minutes of game
            // time.
            Assert.True(GoldStashManager.Instance.lastCalculation >= Zadzen.Common.CustomDate.Now - 120);
        }

        [Fact]
        public void GymItemsAreSoldPlacedAndRemovedOnTheServer()
        {
            StartGame();
            bool sold = false;

            // Item 7002 sells: the server's gold goes from 20000 to 20400 and the item leaves the
            // server's gym.
            GymManager.Instance.SellBoughtItem(7002, () => sold = true, null);
            Assert.True(EngineHost.RunUntil(() => sold, 300));
            Assert.Equal(20400, server.State.User.Item(GymHandlers.GoldId));
            Assert.DoesNotContain(server.State.GymItems, i => i.Id == 7002);
            // The client has the server's changes at once: the gold paid, the item gone from the gym.
            Assert.Equal(20400, AccountState.User.Gold.Count);
            Assert.False(GymManager.Instance.Gym.Items.ContainsKey(7002));

            // The item a fighter trains on can't be sold: the server refuses, the caller hears of it.
            int done = 0, failed = 0;
            // The success callback would reset sold to false, so sold staying true together with
            // one failure shows the refusal reached only the failure callback.
            GymManager.Instance.SellBoughtItem(7001, () => sold = false, () => failed++);
            // Waits for the error popup rather than a callback, so its text can be compared with
            // the message for SellGymItemFailed.
            Assert.True(EngineHost.RunUntil(() => MessageShown() != null, 300));
            Assert.True(sold);
            Assert.Equal(1, failed);
            Assert.Contains(server.State.GymItems, i => i.Id == 7001);
            Assert.Equal(OperationErrorHandler.GetErrorMessage((short)Common.Operations.CustomErrorCode.SellGymItemFailed), MessageShown());

            // Placing 7001 succeeds because it was not sold; done counts successes across this and
            // the two unput requests below.
            GymManager.Instance.PlaceItemsRequest(new System.Collections.Generic.List<Common.Operations.DataTransferObjects.PutGymItemDTO> { new Common.Operations.DataTransferObjects.PutGymItemDTO(7001) }, () => done++, () => failed++);
            Assert.True(EngineHost.RunUntil(() => done == 1, 300));
            Assert.True(server.State.GymItems.Find(i => i.Id == 7001).Placed);

            GymManager.Instance.UnputItemsRequest(new long[] { 7001 }, () => done++, () => failed++);
            Assert.True(EngineHost.RunUntil(() => done == 2, 300));
            Assert.False(server.State.GymItems.Find(i => i.Id == 7001).Placed);

            // Unputting 7002, which is already sold, fails: failed goes from 1 to 2 while done
            // stays at 2.
            GymManager.Instance.UnputItemsRequest(new long[] { 7002 }, () => done++, () => failed++);
            Assert.True(EngineHost.RunUntil(() => failed == 2, 300));
            Assert.Equal(2, done);
        }

        [Fact]
        public void FighterLevelCapsAndSkillPointLabels()
        {
            StartGame();
            GymManager gym = GymManager.Instance;

            Assert.Equal(8, gym.GetMaxLevel());
            Assert.Equal(50, gym.LevelCaps[2]);
            // The label shows points past the level's lower cap over that level's span, consistent
            // with caps of 20 and 50: 30 gives 30 - 20 = 10 of 50 - 20 = 30, and 10 sits under the
            // first cap of 20.
            Assert.Equal("10/20", gym.SkillpointsLabel(10));
            Assert.Equal("10/30", gym.SkillpointsLabel(30));
            // 450 is past the last cap, so the label reads Max Level instead of a fraction.
            Assert.Equal("Max Level", gym.SkillpointsLabel(450));
        }

        [Fact]
        public void GymVsGymNotificationsAreParsedFromTheirJson()
        {
            // Built from the JSON alone: the name selects the Type value and the data object is
            // kept for typed reads with a default.
            var notification = new GymVsGymNotificationsManager.GymVsGymNotification(
                LitJson.JsonMapper.ToObject("{\"name\":\"RandomGymVsGymAccepted\",\"data\":{\"challengeId\":12}}"));

            Assert.Equal(GymVsGymNotificationsManager.Type.RandomGymVsGymAccepted, notification.type);
            Assert.Equal(12, notification.jsonData.ParseToInt("challengeId", 0));
            // A name with no matching Type is refused with ArgumentException rather than mapped to
            // some default.
            Assert.Throws<ArgumentException>(() => new GymVsGymNotificationsManager.GymVsGymNotification(LitJson.JsonMapper.ToObject("{\"name\":\"Unknown\"}")));
        }
    }
}
