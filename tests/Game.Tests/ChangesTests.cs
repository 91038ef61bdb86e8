using System;
using System.Linq;
using Assets.Scripts.User;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the server changes reaches the client with its answer; a switched account plays its own progress.</summary>
    [Collection("Engine")]
    public class ChangesTests : GameTest
    {
        /// <summary>
        /// Puts the frame length back to a thirtieth of a second before the base teardown, because
        /// the stash test sets it to two seconds.
        /// </summary>
        public override void Dispose()
        {
            EngineHost.FrameSeconds = 1f / 30f;
            base.Dispose();
        }

        /// <summary>
        /// Runs up to frames frames (600 by default) until find returns non-null, and returns that
        /// object; the lambda stores each result in found, so the match from the last frame is the
        /// one returned. If nothing turns up, the test fails with the awaited type's name.
        /// </summary>
        private static T Until<T>(Func<T> find, int frames = 600) where T : class
        {
            T found = null;
            Assert.True(EngineHost.RunUntil(() => (found = find()) != null, frames), "not reached: " + typeof(T).Name);
            return found;
        }

        [Fact]
        public void CollectingTheStashPaysWhatTheClientCountedAndTheClientShowsTheServersCounts()
        {
            StartGame();
            int told = 0;
            GoldStashManager.Instance.UpdateCurrencyItemsNotifier += () => told++;
            // Long frames move the stash along until the manager reports a currency update at
            // least once, within 100 frames.
            EngineHost.FrameSeconds = 2f;
            Assert.True(EngineHost.RunUntil(() => told > 0, 100));
            UserInfo client = AccountState.User;
            // The expected gold is the client's gold plus its stash plus FakeGoldStash. Prestige
            // is Popularity plus FakePopularity, and members should not change.
            int gold = client.Gold.Count + client.GoldStash.Count + client.FakeGoldStash, prestige = client.Popularity.Count + client.FakePopularity, members = client.Members.Count;
            bool collected = false;

            GoldStashManager.Instance.CollectGoldStash(() => collected = true, null);

            Assert.True(EngineHost.RunUntil(() => collected, 300));
            UserState user = server.State.User;
            // On the server after collection, gold holds that sum, the stash is 0, and popularity
            // and members match. The values are read in the order of the id array.
            Assert.Equal(new[] { gold, 0, prestige, members }, new[] { UserInfo.GoldId, UserInfo.GoldStashId, UserInfo.PopularityId, UserInfo.MembersId }.Select(user.Item));
            // The client's counts, updated from the server's answer, must show the same four
            // numbers.
            Assert.Equal(new[] { gold, 0, prestige, members }, new[] { client.Gold.Count, client.GoldStash.Count, client.Popularity.Count + client.FakePopularity, client.Members.Count });
            // The regeneration time also comes from the server, and with the stash emptied there
            // is no longer enough to collect.
            Assert.Equal(user.StashRegeneratedAt, client.GoldStash.RegeneratedAt);
            Assert.False(GoldStashManager.Instance.EnoughToCollectGold());
        }

        [Fact]
        public void QuestRewardReachesTheClient()
        {
            StartGame();
            // A bare quests row is built outside any screen and fed the quest with storage id 2;
            // the callback given to Init reports that the claim has finished.
            var row = new GameObject("AchievementElement").AddComponent<AchievementElement>();
            row.UpdateData(Singleton<AchievementManager>.Instance.UserQuests.Single(q => q.StorageQuestId == 2));
            bool claimed = false;
            row.Init(element => claimed = true);

            row.TryClaim();

            Assert.True(EngineHost.RunUntil(() => claimed, 300));
            Assert.Equal(new[] { 20100, 505 }, new[] { AccountState.User.Gold.Count, AccountState.User.Popularity.Count });
        }

        [Fact]
        public void QuickFightsRewardAndRecordReachTheClient()
        {
            StartGame();
            // The expected record comes from server fighter 503 after the fight. The opponent is
            // the first manager's first fighter, converted as the server sends it.
            FighterState fighter = server.State.Fighters.Single(f => f.Id == 503);
            var opponent = new FighterInfo(FightHandlers.ToDTO(server.State.Managers[0].Fighters[0]));
            NavigationBundlesHelper.OpenPreFightInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503), opponent,
                Common.Enums.FightType.QuickFight, FightOpponentType.restrictedWeight);
            // The test waits for the fighter information screen and its title bar, then cuts the
            // title bar's timer short.
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is FighterInformation && Screens.CurrentTitleWithCross != null, 600));
            Screens.CurrentTitleWithCross.InterruptTimer();

            // The versus screen shows the record before the fight, the result screen the server's new one.
            var versus = Until(() => Screens.CurrentScreen as FightArenaVersus);
            Assert.Equal("2-1-0", Field<UILabel>(versus, "leftRecordLabel").text);
            // For up to 6000 frames, the breakdown screen's button is pressed whenever that screen
            // is up with its rows filled, until the result screen is current.
            FightArenaResult result = Until(() =>
            {
                var breakdown = Screens.CurrentScreen as FightArenaBreakdown;
                if (breakdown != null && breakdown.Rows != null) breakdown.OnButton();
                return Screens.CurrentScreen as FightArenaResult;
            }, 6000);
            // The record is shown as wins-losses-draws, taken from the server's fighter after the
            // fight.
            Assert.Equal(fighter.Wins + "-" + fighter.Losses + "-" + fighter.Draws, Field<UILabel>(result, "recordLabel").text);
            Assert.Equal(new[] { UserInfo.GoldId, UserInfo.PointsId }.Select(server.State.User.Item), new[] { AccountState.User.Gold.Count, AccountState.User.Points.Count });
            var record = Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503).fighterSimpleDTO;
            // The owned fighter's stored counts of total, KO, points and submission wins must
            // match the server's.
            Assert.Equal(new[] { fighter.Wins, fighter.KOWins, fighter.PointsWins, fighter.SubmissionWins },
                new[] { record.WinsCount, record.KOWinsCount, record.PointsWinsCount, record.SubmissionsWinsCount });
        }

        [Fact]
        public void OwnProfileShowsTheMostPointsTheUserHad()
        {
            StartGame();
            Screens.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            ManagerProfile profile = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject).AddComponent<ManagerProfile>();

            // The profile label starts empty and fills once the profile data arrives.
            profile.Init(server.State.User.Id);

            Assert.True(EngineHost.RunUntil(() => Field<UILabel>(profile, "bestRankLabel").text != "", 300));
            // The label must show the server user's MaxTrophies in parentheses; the non-zero check
            // keeps an unset value from passing.
            Assert.Equal("(" + server.State.User.MaxTrophies + ")", Field<UILabel>(profile, "bestRankLabel").text);
            Assert.NotEqual(0, server.State.User.MaxTrophies);
        }

        // A sign-in of another account from the settings screen, and the tap that switches to that account's progress.
        private static void SwitchProgress(Action<MMASettingsScreen> signIn)
        {
            // Two frames let the settings screen finish opening before the sign-in is tapped.
            var settings = (MMASettingsScreen)Screens.OpenNewBundleScreen(MMAScreen_Type.Settings_Settings);
            EngineHost.RunFrames(2);
            signIn(settings);
            Until(() => Screens.CurrentScreen as ChooseProgressScreen, 300).OnSwitchProgress();
            // Loading must first go not-done, which shows that a reload started, and then be done
            // again with settings back on screen; the reload gets up to 20000 frames.
            Assert.True(EngineHost.RunUntil(() => !Singleton<LoadingManager>.Instance.DoneLoading.Value, 300));
            Assert.True(EngineHost.RunUntil(() => Singleton<LoadingManager>.Instance.DoneLoading.Value && Screens.CurrentScreen is MMASettingsScreen, 20000));
        }

        /// <summary>
        /// Snapshot of the active progress: user id, chosen gym, owned fighter ids sorted, item ids
        /// in dictionary order, gold and popularity.
        /// </summary>
        private static object[] Progress()
        {
            Gym gym = Singleton<GymManager>.Instance.Gym;
            return new object[] { AccountState.User.Id, gym.ChosenGymId, string.Join(",", gym.OwnedFighters.Keys.OrderBy(id => id)), string.Join(",", gym.Items.Keys),
                AccountState.User.Gold.Count, AccountState.User.Popularity.Count };
        }

        [Fact]
        public void SwitchedAccountPlaysItsOwnProgressAndSwitchingBackTheFirsts()
        {
            // The first other manager gets an "fb-" login and the server's user a "gs-" login for
            // this device, so each sign-in finds its own account.
            ManagerState other = server.State.Managers[0];
            other.Logins.Add("fb-" + SystemInfo.deviceUniqueIdentifier);
            server.State.User.Logins.Add("gs-" + SystemInfo.deviceUniqueIdentifier);
            StartGame();

            SwitchProgress(settings => settings.FacebookClicked());
            // After the Facebook sign-in the client plays the other manager's progress: gym 2,
            // fighters 600 to 607, item 8001, 52000 gold and 180 popularity.
            Assert.Equal(new object[] { other.Id, (byte)2, "600,601,602,603,604,605,606,607", "8001", 52000, 180 }, Progress());
            // What it plays is its own: an item of its gym sold pays its gold.
            bool sold = false;
            GymManager.Instance.SellBoughtItem(8001, () => sold = true, null);
            Assert.True(EngineHost.RunUntil(() => sold, 300));
            // Selling item 8001 raises gold from 52000 to 52250, both on the client and in the
            // other account's state on the server.
            Assert.Equal(52250, AccountState.User.Gold.Count);
            Assert.Equal(52250, server.State.Account(other.Id).User.Item(UserInfo.GoldId));

            SwitchProgress(settings => settings.OnServiceSignIn());
            // Signing in with the game service again brings back the first user's progress.
            Assert.Equal(new object[] { server.State.User.Id, (byte)1, "501,502,503", "7001,7002", 20000, 500 }, Progress());
        }
    }
}
