/*
 * Tests start the game against the test server and drive its screens by calling the handlers their
 * buttons call. They run engine frames until the expected screen or component appears, then
 * compare labels with the server's recorded fights, fighters and gold. Until is the shared polling
 * helper, and Current, Row and FindOpponent build on it. Label reads private fields by reflection,
 * and Fighter finds any fighter in the server state. Scenarios are set up by editing server state
 * before StartGame, or by calling or replacing server handlers directly.
 */
using System;
using System.Linq;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;
using Common.Types;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Operations.Types;

namespace Game.Tests
{
    /// <summary>The fight jobs: the game started against the server stand-in, then the calls its buttons' taps make.</summary>
    [Collection("Engine")]
    public class FightJobsTests : GameTest
    {
        /// <summary>
        /// The finder's result is captured inside the predicate, so the value that ended the wait
        /// is returned. On timeout the assertion message names the awaited type and the screen that
        /// was current.
        /// </summary>
        private static T Until<T>(Func<T> find, int frames = 600) where T : class
        {
            T found = null;
            Assert.True(EngineHost.RunUntil(() => (found = find()) != null, frames), "not reached: " + typeof(T).Name + " at " + Screens.CurrentScreen);
            return found;
        }

        private static T Current<T>() where T : MMAScreen
        {
            // The as-cast yields null for any other screen type, so this waits until a T is on
            // top.
            return Until(() => Screens.CurrentScreen as T);
        }

        private static FighterInformationElements Row(MMAScreen screen, long fighterId)
        {
            // Rows without a FighterBase yet are skipped, so this also waits for the rows to be
            // filled.
            return Until(() => screen.GetComponentsInChildren<FighterInformationElements>().FirstOrDefault(r => r.FighterBase != null && r.FighterBase.ID == fighterId));
        }

        private static T Label<T>(Component screen, string field)
        {
            // GetField returns null when no non-public instance field has that name, which makes
            // this throw. The cast throws too if the field holds another type.
            return (T)screen.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
        }

        // Plays the fight to its result screen: the intro, the versus screen, each round and its breakdown.
        private static FightArenaResult PlayToResult()
        {
            // The predicate has a side effect: each frame it taps the breakdown's button once its
            // rows exist, so the playback keeps moving until a result screen is current. Up to
            // 6000 frames are allowed for a whole fight.
            return Until(() =>
            {
                var breakdown = Screens.CurrentScreen as FightArenaBreakdown;
                if (breakdown != null && breakdown.Rows != null) breakdown.OnButton();
                return Screens.CurrentScreen as FightArenaResult;
            }, 6000);
        }

        // The quick fight's opponent screen for one of the user's fighters, as the fighter select and type taps reach it.
        private FightOpponentFound FindOpponent(long fighterId, FightOpponentType type)
        {
            // The select screen is put into fight-type mode before the row tap, so that tap leads
            // to the opponent type screen.
            var select = (FighterSelectQuick)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_FighterSelect);
            select.InitFightTypeSelectMode();
            Row(select, fighterId).OnClick();
            var types = Current<FightOpponentTypeSelect>();
            Until(() => types.GetComponentsInChildren<FightOpponentTypeElement>().FirstOrDefault(t => t.FightOpponentType == type)).OnButtonClicked();
            var found = Current<FightOpponentFound>();
            // The screen can be current before its info table has a fighter, so callers can read
            // Table(found) straight away after this wait.
            Until(() => found.GetComponentsInChildren<FighterInfoTable>().FirstOrDefault(t => t.Fighter != null));
            return found;
        }

        private static FighterInfoTable Table(FightOpponentFound found)
        {
            // This does not wait and can return null, which is why callers check it inside
            // RunUntil.
            return found.GetComponentsInChildren<FighterInfoTable>().FirstOrDefault(t => t.Fighter != null);
        }

        // The pre-fight bundle's ready button.
        private static void Ready()
        {
            // The title bar with its cross exists only once the pre-fight bundle is fully open,
            // and interrupting its timer ends the countdown as the ready tap does.
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is FighterInformation && Screens.CurrentTitleWithCross != null, 600));
            Screens.CurrentTitleWithCross.InterruptTimer();
        }

        private FighterState Fighter(long id)
        {
            // User fighters, campaign fighters and every manager's fighters are searched together;
            // Single throws if the id is absent or appears more than once.
            return server.State.Fighters.Concat(server.State.CampaignFighters).Concat(server.State.Managers.SelectMany(m => m.Fighters)).Single(f => f.Id == id);
        }

        [Fact]
        public void QuickFightFindsAnOpponentAndPlaysTheFightToTheResultAndBackToTheGym()
        {
            StartGame();
            FightOpponentFound found = FindOpponent(503, FightOpponentType.restrictedWeight);
            // FoundOpponents maps the user's fighter id to the opponent the server picked for it.
            long opponentId = server.State.FoundOpponents[503];
            // The rank is read before the fight so the trophy change can be worked out afterwards.
            int rank = Fighter(503).Rank;
            Assert.Equal(opponentId, Table(found).Fighter.ID);
            Assert.Equal(Fighter(opponentId).Name, Label<UILabel>(Table(found), "nameLabel").text);

            found.Fight();
            Ready();
            Current<FightArenaVersus>();
            FightArenaResult result = PlayToResult();

            FightState fight = server.State.Fights.Last();
            // The user's fighter fights as red and the found opponent as blue.
            Assert.Equal(new[] { 503L, opponentId }, new[] { fight.RedId, fight.BlueId });
            FightDTO dto = fight.Fight.ToDTO<FightDTO>();
            Assert.Equal(fight.Result == (byte)FightResult.RedWinner ? "WIN" : "LOSS", Label<UILabel>(result, "resultLabel").text);
            Assert.Equal(Fighter(503).Name, result.FighterName.text);
            var rounds = dto.GetRounds().ToArray();
            // Each of the three score columns is summed over all rounds and written as "(red-blue)
            // " with a trailing space. For example, red 10,10,10 and 10,9,10 against blue 9,9,10
            // and 9,10,9 gives "(20-18) (19-19) (20-19) ".
            Assert.Equal(string.Concat(Enumerable.Range(0, 3).Select(j => "(" + rounds.Sum(r => r.RedScore[j]) + "-" + rounds.Sum(r => r.BlueScore[j]) + ") ")), result.Score.text);
            // The win type is printed by its enum name, followed by the number of rounds fought,
            // e.g. "Win by KO Round 2/3".
            Assert.Equal("Win by " + (Common.Enums.FightResultTypesEnum)fight.WinTypeId + " Round " + rounds.Length + "/3", result.ResultCondition.text);
            // Only rewards whose key is 1002 count towards the gold shown.
            Assert.Equal(fight.Rewards.Where(r => r.Key == 1002).Sum(r => r.Value).ToString(), Label<UILabel>(result, "goldLabel").text);
            // A weight-class fight moves trophies: the result shows the change.
            int change = Fighter(503).Rank - rank;
            Assert.NotEqual(0, change);
            // A positive change gets a "+" and a negative one already carries its "-": a rise of
            // 15 shows "+15", a drop of 8 shows "-8".
            Assert.Equal((change > 0 ? "+" : "") + change, Label<UILabel>(result, "trophiesLabel").text);
            Assert.True(Label<GameObject>(result, "trophiesSection").activeSelf);

            // The whole fight's breakdown: the red fighter's punches, of the steps it had the initiative in.
            result.OnButton();
            var breakdown = Current<FightArenaBreakdown>();
            Assert.True(EngineHost.RunUntil(() => breakdown.Rows.Count == 9, 60));
            // Punches are counted from the red fighter's side over the steps where it holds the
            // initiative and the move id is 2 or lower. Those with outcome 5 count as landed, so 3
            // landed out of 7 gives "Punches 3/7 ".
            var punches = rounds.SelectMany(r => r.GetSteps()).Where(st => st.GetStats().First(x => x.IsRed).Initiative && st.StorageMoveId <= 2).ToList();
            Assert.StartsWith("Punches " + punches.Count(st => st.MoveOutcomeTypeId == 5) + "/" + punches.Count + " ", breakdown.Rows[0].Text);
            breakdown.OnButton();
            // The breakdown's button leaves the fight for the main screen.
            Assert.True(EngineHost.RunUntil(MainScreenOpen, 600));
        }

        [Fact]
        public void NextOpponentCostsGoldAndIsRefusedWithoutIt()
        {
            // The gold is set before StartGame so the client loads 60 from the start.
            server.State.User.Items[UserInfo.GoldId] = 60;
            StartGame();
            FightOpponentFound found = FindOpponent(503, FightOpponentType.restrictedWeight);
            long first = Table(found).Fighter.ID;
            // A restricted-weight opponent is at most 5 weight away from the user's fighter.
            Assert.InRange(Math.Abs(Fighter(first).Weight - Fighter(503).Weight), 0, 5);
            int gold = server.State.User.Items[UserInfo.GoldId];

            found.NextOpponent();
            Assert.True(EngineHost.RunUntil(() => Table(found) != null && Table(found).Fighter.ID != first, 600));
            // The server charges 50 gold for each new opponent.
            Assert.Equal(gold - 50, server.State.User.Items[UserInfo.GoldId]);

            // The 10 gold left can't pay another.
            Assert.Equal(10, AccountState.User.Gold.Count);
            // The second tap is answered at once with the no-cash message, and the server's gold
            // stays unchanged.
            found.NextOpponent();
            Assert.Equal(I2.Loc.ScriptLocalization.Screens_Popup.fight_changeOpponentNoCash, MessageShown());
            Assert.Equal(gold - 50, server.State.User.Items[UserInfo.GoldId]);
        }

        [Fact]
        public void FighterPickedAfterADifficultyFindsAnOpponent()
        {
            StartGame();
            var difficulty = (FightDifficulty)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Campaign_Index);
            // Difficulty 2 goes to fighter select and then straight to the found opponent, with no
            // opponent type step.
            Until(() => difficulty.GetComponentsInChildren<Difficulty>().FirstOrDefault(d => d.difficultyId == 2)).OnClick();
            Row(Current<FighterSelectQuick>(), 503).OnClick();

            var found = Current<FightOpponentFound>();
            Assert.True(EngineHost.RunUntil(() => Table(found) != null, 600));
            Assert.Equal(server.State.FoundOpponents[503], Table(found).Fighter.ID);
        }

        [Fact]
        public void FriendlyFightAgainstAFriendsFighter()
        {
            StartGame();
            var difficulty = (FightDifficulty)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Campaign_Index);
            Until(() => difficulty.GetComponentsInChildren<Difficulty>().FirstOrDefault(d => d.difficultyId == 1)).OnClick();

            var friends = Current<FightFriendsSelect>();
            var scroll = Label<LoopScrollViewManager>(friends, "scrollViewManager");
            // The friend rows are data entries in the loop scroll view. Each pairs the relation
            // DTO with the action a row's tap calls, so invoking Value stands in for tapping the
            // friend.
            Assert.True(EngineHost.RunUntil(() => scroll.itemDatas.Count > 0, 600));
            var friend = Assert.Single(scroll.itemDatas.Cast<System.Collections.Generic.KeyValuePair<FriendRelationDTO, Action<long>>>());
            Assert.Equal(2002, friend.Key.GetFriendInfo().Id);
            Assert.False(Label<GameObject>(friends, "noFriendsSection").activeSelf);
            friend.Value(2002);

            var friendly = Current<FighterSelectFriendly>();
            Assert.True(EngineHost.RunUntil(() => friendly.GetComponentsInChildren<FighterInformationElements>().Length == 8, 600));
            // Both ranks are read before the fight so they can be compared after it.
            int[] ranks = { Fighter(503).Rank, Fighter(611).Rank };
            Row(friendly, 611).OnClick();
            Ready();
            PlayToResult();
            FightState fight = server.State.Fights.Last();
            Assert.Equal(611, fight.BlueId);
            // Difficulty 1: no trophies change hands.
            Assert.Equal(ranks, new[] { Fighter(fight.RedId).Rank, Fighter(611).Rank });

            // With the server's friend list cleared, a freshly opened friends screen shows its
            // empty-list section.
            server.State.Friends.Clear();
            var none = (FightFriendsSelect)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_FriendsSelect);
            Assert.True(EngineHost.RunUntil(() => Label<GameObject>(none, "noFriendsSection").activeSelf, 600));
        }

        [Fact]
        public void FriendlyFightWithNoFreeFighterOpensNothing()
        {
            // 501 trains, 502 rests: with 503 resting too no fighter is free, and the tap does nothing.
            server.State.RestingFighters.Add(503);
            StartGame();
            var difficulty = (FightDifficulty)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Campaign_Index);
            Until(() => difficulty.GetComponentsInChildren<Difficulty>().FirstOrDefault(d => d.difficultyId == 1)).OnClick();
            EngineHost.RunFrames(30);
            // Assert.Same proves the tap left the difficulty screen on top.
            Assert.Same(difficulty, Screens.CurrentScreen);
        }

        [Fact]
        public void CampaignBossFightTakesTheTierRewardAndShowsTheCampaignRecord()
        {
            StartGame();
            // The boss is built from the first campaign fighter's DTO, which the fight records as
            // blue fighter 801.
            var boss = new Assets.Scripts.Extensions.CampaignFighterInfo(FightHandlers.ToDTO(server.State.CampaignFighters[0]), 1);
            NavigationBundlesHelper.OpenPreFightInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503), boss,
                Common.Enums.FightType.Campaign, FightOpponentType.openWeight, true, 60, true);
            Ready();
            Current<FightArenaVersus>();
            Assert.Equal("Street League", Label<UILabel>(Singleton<FightManager>.Instance.arenaCameraManager, "opponentAssociationLabel").text);
            FightArenaResult result = PlayToResult();

            FightState fight = server.State.Fights.Last();
            Assert.Equal(new[] { 503L, 801L }, new[] { fight.RedId, fight.BlueId });
            bool won = fight.Result == (byte)FightResult.RedWinner;
            Assert.Equal(won ? "CAMPAIGN WIN" : "CAMPAIGN LOSS", Label<UILabel>(result, "recordLabel").text);
            // A campaign fight pays 300 gold for a win and 150 for a loss.
            Assert.Equal((won ? 300 : 150).ToString(), Label<UILabel>(result, "goldLabel").text);
            // The client has the server's gold and the fighter's new record at once.
            Assert.Equal(server.State.User.Item(UserInfo.GoldId), AccountState.User.Gold.Count);
            Assert.Equal(Fighter(503).Wins + "-" + Fighter(503).Losses + "-" + Fighter(503).Draws,
                Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503).fighterSimpleDTO.GetProfessionalRecordString());
        }

        /// <summary>
        /// An empty marker component: mapping the boss prefab path to it lets the test find the
        /// boss model among the opponent's children.
        /// </summary>
        private class BossModel : MonoBehaviour { }

        [Fact]
        public void ReplayOfACampaignBossFightShowsTheBoss()
        {
            // The campaign fight is made by calling the server handler directly, before the game
            // starts, so the replay has a stored fight to show.
            server.Handlers[Common.Operations.CustomOperationCode.CampaignFight](new Common.Operations.RequestAndResponse.CampaignFightRequest(503, 801).ToDictionary(), server.State);
            FightState fight = server.State.Fights.Last();
            StartGame();
            var boss = new Assets.Scripts.Extensions.CampaignFighterInfo(FightHandlers.ToDTO(server.State.CampaignFighters[0]), 1);
            // The mapping is removed in finally so later tests in the collection do not get the
            // marker.
            Resources.PrefabComponents["Fighters/Boss"] = typeof(BossModel);
            try
            {
                Singleton<FightManager>.Instance.StartReplay(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503), boss, fight.Fight.ToDTO<FightDTO>(),
                    Common.Enums.FightType.Campaign, new System.Collections.Generic.List<CountableItemDTO>(), true);
                Current<FightArenaVersus>();
                // Exactly one marker proves the boss model was created for the opponent.
                Assert.Single(Singleton<FightManager>.Instance.fightObject.OpponentFighter.GetComponentsInChildren<BossModel>());
            }
            finally
            {
                Resources.PrefabComponents.Remove("Fighters/Boss");
            }
        }

        [Fact]
        public void ReplayOfAFightByItsId()
        {
            var fought = server.Handlers[Common.Operations.CustomOperationCode.Fight](new Common.Operations.RequestAndResponse.FightRequest(503, 2, 0, 605).ToDictionary(), server.State);
            FightState fight = server.State.Fights.Last();
            StartGame();

            // Here the third argument is the fight's id, while the bracket test passes a bracket
            // id with a tournament fight type.
            Singleton<FightManager>.Instance.FetchReplay(503, 605, fight.Id, Common.Enums.FightType.QuickFight);
            Current<FightArenaVersus>();
            FightArenaResult result = PlayToResult();

            var rounds = fight.Fight.ToDTO<FightDTO>().GetRounds().ToArray();
            Assert.Equal(fight.Result == (byte)FightResult.RedWinner ? "WIN" : "LOSS", Label<UILabel>(result, "resultLabel").text);
            Assert.Equal(string.Concat(Enumerable.Range(0, 3).Select(j => "(" + rounds.Sum(r => r.RedScore[j]) + "-" + rounds.Sum(r => r.BlueScore[j]) + ") ")), result.Score.text);
            // The replay records no new fight: the last stored fight is still the one fetched.
            Assert.Equal(fight, server.State.Fights.Last());
        }

        [Fact]
        public void SkippingTheFightGoesToTheResultAndTheSoundToggles()
        {
            StartGame();
            FindOpponent(503, FightOpponentType.openWeight).Fight();
            Ready();
            var fightScreen = Current<FightArenaFight>();
            // Controls are used only once the fight clock is running.
            Assert.True(EngineHost.RunUntil(() => !fightScreen.isClockStopped, 300));

            int muted = Singleton<AudioManager>.Instance.playerPrefsIsSFXMuted;
            fightScreen.drawerMenu.OnSound();
            // The stored SFX flag flips between 0 and 1. The label shows "off" when the flag was 0
            // before the tap, since the tap has just muted sound.
            Assert.Equal(1 - muted, Singleton<AudioManager>.Instance.playerPrefsIsSFXMuted);
            Assert.Equal(muted == 0 ? I2.Loc.ScriptLocalization.Game_Common.off : I2.Loc.ScriptLocalization.Game_Common.on, Label<UILabel>(fightScreen.drawerMenu, "soundLabel").text);

            fightScreen.drawerMenu.OnExit();
            Assert.Equal(I2.Loc.ScriptLocalization.Screens_Popup.fight_stopWatching, MessageShown());
            UnityEngine.Object.FindObjectOfType<MessagePopup>().YesBtnClicked();
            FightArenaResult result = Current<FightArenaResult>();
            int rounds = server.State.Fights.Last().Fight.ToDTO<FightDTO>().Rounds.Count;
            // Skipping still gives the result of the whole stored fight, so the round count comes
            // from every round on the server.
            Assert.EndsWith("Round " + rounds + "/3", result.ResultCondition.text);
        }

        [Fact]
        public void FightHistoryPageListsTheFightersFightsOrNoHistory()
        {
            StartGame();
            NavigationBundlesHelper.OpenFighterInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(501));
            var history = Until(() => UnityEngine.Object.FindObjectsOfType<FighterHistory>().FirstOrDefault());
            var scroll = Label<LoopScrollViewManager>(history, "scrollViewManager");
            Assert.True(EngineHost.RunUntil(() => scroll.itemDatas.Count == 2, 600));
            // The two history entries are listed with the higher id first.
            Assert.Equal(new[] { 9002L, 9001L }, scroll.itemDatas.Cast<System.Collections.Generic.KeyValuePair<FightHistoryDTO, long>>().Select(f => f.Key.Id));
            Assert.False(Label<UILabel>(history, "noHistoryLabel").gameObject.activeSelf);

            NavigationBundlesHelper.OpenFighterInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503));
            // The first fighter's history screen is still present, so the second one is told apart
            // by reference.
            var empty = Until(() => UnityEngine.Object.FindObjectsOfType<FighterHistory>().FirstOrDefault(h => h != history));
            Assert.True(EngineHost.RunUntil(() => Label<UILabel>(empty, "noHistoryLabel").gameObject.activeSelf, 600));
        }

        [Fact]
        public void FailedFightRequestOffersARetry()
        {
            int calls = 0;
            OperationHandler fightHandler = server.Handlers[Common.Operations.CustomOperationCode.Fight];
            server.Handlers[Common.Operations.CustomOperationCode.Fight] = (request, state) =>
                System.Threading.Interlocked.Increment(ref calls) == 1 ? new Photon.OperationResponse { ReturnCode = (short)Common.Operations.CustomErrorCode.FightFailed } : fightHandler(request, state);
            StartGame();
            FindOpponent(503, FightOpponentType.openWeight).Fight();
            Ready();

            Assert.True(EngineHost.RunUntil(() => MessageShown() == I2.Loc.ScriptLocalization.Screens_Popup.game_errorRetry, 600));
            // Counting fights above id 9002 shows the failed call recorded none and the retry
            // recorded exactly one.
            Assert.Empty(server.State.Fights.Where(f => f.Id > 9002));
            UnityEngine.Object.FindObjectOfType<MessagePopup>().YesBtnClicked();
            Current<FightArenaVersus>();
            Assert.Equal(2, calls);
            Assert.Single(server.State.Fights.Where(f => f.Id > 9002));
        }

        [Fact]
        public void FightTestToolListsPlaysAndComparesTheMoves()
        {
            StartGame();
            var logs = new System.Collections.Generic.List<string>();
            // Log messages are collected so the tool's output lines can be checked.
            Application.logMessageReceived += (condition, stack, type) => logs.Add(condition);
            // The camera manager object is created before the tool, and two frames are run before
            // any of the tool's fields are read.
            new GameObject("ArenaCameraManager").AddComponent<ArenaCameraManager>();
            var tool = new GameObject("TestFightScreen").AddComponent<TestFightScreen>();
            EngineHost.RunFrames(2);

            var moves = Label<UnityEngine.UI.Dropdown>(tool, "MovesList");
            Assert.Equal(40, moves.options.Count);
            moves.value = moves.options.FindIndex(o => o.text == "standing_jab_success_standing");
            tool.OnMoveDropdownChanged();
            // Move lengths are shown with three decimals, so the jab's 1-second length reads
            // "1.000".
            Assert.Equal("1.000", Label<UnityEngine.UI.Text>(tool, "animationLength").text);
            tool.OnPlayMove();
            // Playing a move logs the attacker and defender animation names, separated by two
            // spaces.
            Assert.Contains("standing_jab_success_standing_attacker  standing_jab_success_standing_defender", logs);
            // Ragdoll: the defender leaves its animation for physics, with the forces typed in.
            Label<UnityEngine.UI.InputField>(tool, "UpForce").text = "5";
            Label<UnityEngine.UI.InputField>(tool, "PunchForce").text = "80";
            tool.OnRagdoll();
            // A disabled Animator is how the ragdoll state shows; reset turns it back on.
            Assert.False(Label<TestFight>(tool, "testFight").TestDefender.GetComponent<Animator>().enabled);
            tool.OnReset();
            Assert.True(Label<TestFight>(tool, "testFight").TestDefender.GetComponent<Animator>().enabled);
            // The list's first entry is the offender's own animation, not a move: it has no move length, and plays.
            moves.value = 0;
            tool.OnMoveDropdownChanged();
            Assert.Equal("", Label<UnityEngine.UI.Text>(tool, "animationLength").text);
            tool.OnPlayMove();
            // A punch throws the defender into its ragdoll after its delay.
            Label<TestFight>(tool, "testFight").TestDefender.Punch();
            // The ragdoll starts only after a delay, so 30 frames are run before checking.
            EngineHost.RunFrames(30);
            Assert.False(Label<TestFight>(tool, "testFight").TestDefender.GetComponent<Animator>().enabled);

            tool.OnGetAllMoveCombinations();
            // The comparison logs a count line for each side's missing moves, then one line for
            // each missing move.
            Assert.Contains("[MISSING ANIMATION MOVES] - 2", logs);
            Assert.Contains("[local missing] - clinch_knee_crit_clinch", logs);
            Assert.Contains("[MISSING SERVER MOVES] - 1", logs);
            Assert.Contains("[server missing] - standing_spinningbackfist_success_standing", logs);

            // The fighters' offset wanders from the centre once initialized.
            var offset = new GameObject("FighterOffset").AddComponent<FighterOffset>();
            // The private speed is set to 1 by reflection so the offset moves within the 10 frames
            // run.
            typeof(FighterOffset).GetField("speed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(offset, 1f);
            offset.Initialize();
            EngineHost.RunFrames(10);
            Assert.NotEqual(Vector3.zero, offset.transform.position);
        }

        [Fact]
        public void TournamentBracketReplayRetriesUntilTheBracketHasAFight()
        {
            var bracket = new BracketState { Id = 77, TotalRounds = 1, FirstFighterId = 503, SecondFighterId = 605 };
            server.State.Tournaments.Add(new TournamentState { Id = 7, State = 1, Type = (byte)Common.Enums.FightType.CompetitiveFighterVsFighter, Brackets = { bracket } });
            StartGame();

            Singleton<FightManager>.Instance.FetchReplay(503, 605, 77, Common.Enums.FightType.CompetitiveFighterVsFighter);
            // The bracket has no fight ids yet, so fetching its replay shows the can't-fetch
            // message with a retry.
            Assert.True(EngineHost.RunUntil(() => MessageShown() == I2.Loc.ScriptLocalization.Game_Fight.CantFetch, 600));

            var fight = server.Handlers[Common.Operations.CustomOperationCode.Fight](new Common.Operations.RequestAndResponse.FightRequest(503, 2, 0, 605).ToDictionary(), server.State);
            // A fight is then created through the server handler and its id is added to the
            // bracket, so the retry from the popup finds a fight to play.
            bracket.FightIds.Add(server.State.Fights.Last().Id);
            UnityEngine.Object.FindObjectOfType<MessagePopup>().YesBtnClicked();
            FightArenaResult result = PlayToResult();
            Assert.Equal(server.State.Fights.Last().Result == (byte)FightResult.RedWinner ? "WIN" : "LOSS", Label<UILabel>(result, "resultLabel").text);
        }
    }
}
