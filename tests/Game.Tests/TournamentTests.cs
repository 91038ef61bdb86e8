/*
 * Drives the tournament screens through the same calls their taps make, then checks both the
 * client's widgets and the server's TournamentState. Server-side setup goes through ServerOp,
 * which calls server.Handle directly, as other players and an admin would. Admin raises the user
 * to Developer for one call and then restores the user's level. Most tests arrange the tournament
 * before StartGame so the client loads it at start-up. OpenMenu, OpenOverview, OpenTree and
 * OpenInformation each run frames until their screen has built its rows or modules. Label, Active
 * and WaitForPopup find children by their object names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Common.Enums;
using Common.Helpers;
using Common.Operations;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.RequestAndResponse.Tournaments;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Operations.Types;

namespace Game.Tests
{
    /// <summary>Tournaments: the game started against the server stand-in, then the calls the tournament screens' taps make.</summary>
    [Collection("Engine")]
    public class TournamentTests : GameTest
    {
        // Seeded fighters: 503 (Tom Hale) is level 6, 501 and 502 are level 2.
        private const long Eligible = 503, Novice = 501;

        /// <summary>
        /// Single throws unless the server holds exactly one tournament, so every test here works
        /// with one tournament.
        /// </summary>
        private GameServerStandIn.TournamentState Tournament
        {
            get { return server.State.Tournaments.Single(); }
        }

        private TeamState MyTeam
        {
            // Null when the user has no team in it, which the leave tests check for.
            get { return Tournament.Teams.SingleOrDefault(t => t.ManagerId == server.State.User.Id); }
        }

        // Arranges the server's side as other players and its admin would: the fighter joined, the places filled, stages run.
        private void ServerOp(CustomOperationCode code, Zadzen.Operations.DataTransferObjects.BaseDTO request)
        {
            var response = server.Handle((byte)code, request.ToDictionary());
            // The server's debug message becomes the failure text when a setup call does not
            // return code 0.
            Assert.True(response.ReturnCode == 0, response.DebugMessage);
        }

        private void ArrangeTournament(int stagesRun)
        {
            // Joins the level 6 fighter to a Small fighter-vs-fighter tournament, fills the other
            // places and starts it, then runs stagesRun stages; 32 places make five stages (16, 8,
            // 4, 2, 1 brackets), so 5 runs it to the end.
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { Eligible }, FightType.CompetitiveFighterVsFighter, TournamentTierType.Small));
            Admin(AdminTournamentOperation.AutoFill);
            Admin(AdminTournamentOperation.StartNow);
            ArrangeStages(stagesRun);
        }

        private void ArrangeStages(int stagesRun)
        {
            for (int i = 0; i < stagesRun; i++)
            {
                Admin(AdminTournamentOperation.Proceed);
            }
        }

        private void Admin(AdminTournamentOperation operation)
        {
            // The level is saved and put back after the call, so the client afterwards sees the
            // level the test set, normal or developer.
            byte level = server.State.User.AuthorizationLevel;
            server.State.User.AuthorizationLevel = (byte)UserAuthorizationLevel.Developer;
            ServerOp(CustomOperationCode.AdminTournament, new AdminTournamentRequest(Tournament.Id, operation));
            server.State.User.AuthorizationLevel = level;
        }

        private static MessagePopup Popup(string text)
        {
            MessagePopup popup = UnityEngine.Object.FindObjectOfType<MessagePopup>();
            // Only an active popup whose text starts with the given prefix counts;
            // FindObjectOfType hands back a single MessagePopup, so only that one is checked.
            return popup != null && popup.IsActive && Label(popup, "textLabel").text.StartsWith(text) ? popup : null;
        }

        private static MessagePopup WaitForPopup(string text)
        {
            Assert.True(EngineHost.RunUntil(() => Popup(text) != null, 300), "no popup " + text);
            // Looked up again after the wait so the caller gets the popup that matched.
            return Popup(text);
        }

        private static UILabel Label(Component owner, string name)
        {
            // Inactive children are searched too; First throws if no label has that name.
            return owner.GetComponentsInChildren<UILabel>(true).First(l => l.name == name);
        }

        // The team list as the tournament menu gets it, and the tree view opened as a fighter row's bracket info opens it.
        private static TournamentTeamDTO MyTeamOnTheClient()
        {
            List<KeyValuePair<FighterInfo, TournamentTeamDTO>> pairs = null;
            // The teams come back through a callback, so pairs stays null until it fires, and
            // frames are run until then.
            Util.GetTournamentTeams(Singleton<GymManager>.Instance.Gym.OwnedFighters, p => pairs = p);
            Assert.True(EngineHost.RunUntil(() => pairs != null, 300));
            return pairs.Single(p => p.Key.ID == Eligible).Value;
        }

        private static TournamentTreeView OpenTree(TournamentTeamDTO team)
        {
            Screens.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            var tree = (TournamentTreeView)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_TreeView, true, true, true, true);
            // Init gets the tournament, the claimed flag and the placement from the team; the wait
            // ends once any module carries bracket data.
            tree.Init(team.GetTournament(), team.HasClaimedRewards, team.TournamentPlacement);
            Assert.True(EngineHost.RunUntil(() => Modules(tree).Count > 0, 300));
            return tree;
        }

        private static List<Tournament_ModuleDisplay> Modules(TournamentTreeView tree)
        {
            // Modules without bracket data are left out, so a full tree counts 31 here: 16 + 8 + 4
            // + 2 + 1.
            return tree.GetComponentsInChildren<Tournament_ModuleDisplay>(true).Where(m => m.data != null && m.data.bracketDTO != null).ToList();
        }

        // A fighter row's Join: the tournament options, of which the first (Small) opens its information.
        private static TournamentInformation OpenInformation(long fighterId)
        {
            Row(OpenOverview(OpenMenu()), fighterId).ActionButtonPressed();
            // IsType throws unless the tap opened the options screen, and again below unless the
            // first option opened the information screen.
            var options = Assert.IsType<TournamentOptionsScreen>(Screens.CurrentScreen);
            options.GetComponentsInChildren<TournamentOption>().First().OptionClicked();
            return Assert.IsType<TournamentInformation>(Screens.CurrentScreen);
        }

        // As an index tile opens its screen: under the title bar.
        private static TournamentMenu OpenMenu()
        {
            Screens.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            var menu = (TournamentMenu)Screens.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Menu);
            // The menu counts as built once any GIBigSelect child exists.
            Assert.True(EngineHost.RunUntil(() => menu.GetComponentsInChildren<GIBigSelect>().Length > 0, 300));
            return menu;
        }

        private static List<TournamentFighterInformation> Rows(TournamentOverview overview)
        {
            return overview.GetComponentsInChildren<TournamentFighterInformation>(true).ToList();
        }

        private static TournamentOverview OpenOverview(TournamentMenu menu)
        {
            menu.OnOverview();
            var overview = (TournamentOverview)Screens.CurrentScreen;
            // Three rows, one for each of the seeded fighters 501, 502 and 503, must exist before
            // any row is looked up.
            Assert.True(EngineHost.RunUntil(() => Rows(overview).Count == 3, 300));
            return overview;
        }

        private static TournamentFighterInformation Row(TournamentOverview overview, long fighterId)
        {
            // Single throws if no row, or more than one, shows that fighter.
            return Rows(overview).Single(r => r.FighterBase.ID == fighterId);
        }

        private static bool Active(Component owner, string name)
        {
            // activeSelf is the object's own flag, true even when a parent is inactive.
            return owner.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject.activeSelf;
        }

        [Fact]
        public void MenuAndOverviewShowEachFightersTournamentStageStatusAndNewMarker()
        {
            // Joined before StartGame so the client loads the tournament at start-up; with nothing
            // run it still waits for its first stage, the Round of 32.
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { Eligible }, FightType.CompetitiveFighterVsFighter, TournamentTierType.Small));
            StartGame();
            TournamentMenu menu = OpenMenu();
            Assert.Equal("Tom Hale", Label(menu, "fighterNameLabel").text);
            Assert.Equal("Small tournament", Label(menu, "tournamentNameLabel").text);
            Assert.Equal("Round of 32", Label(menu, "stageLabel").text);

            TournamentOverview overview = OpenOverview(menu);
            TournamentFighterInformation mine = Row(overview, Eligible);
            Assert.Equal("Waiting", Label(mine, "actionLabel").text);
            Assert.Equal("R32", Label(mine, "tierLabel").text);
            // Never seen before, the row is marked new.
            Assert.True(mine.IsUnseen());
            Assert.True(Active(mine, "newNotifObject"));
            TournamentFighterInformation other = Row(overview, Novice);
            Assert.False(other.IsEnlisted());
            Assert.Equal(I2.Loc.ScriptLocalization.Screens_Tournament.Join, Label(other, "actionLabel").text);
            Assert.Equal(I2.Loc.ScriptLocalization.Screens_Tournament.Join_Tournament, Label(other, "tournamentName").text);

            // Seen once, the tournament is no longer new.
            Assert.True(EngineHost.RunUntil(() => PlayerPrefs.GetInt("LastSeenTournaments") >= Tournament.Changed, 100));
            // Going back and reopening rebuilds the overview from the stored LastSeenTournaments,
            // which must clear the marker.
            overview.OnBack();
            EngineHost.RunFrames(5);
            Assert.False(Row(OpenOverview(OpenMenu()), Eligible).IsUnseen());
        }

        [Fact]
        public void FighterRowCountsDownWhileCompetingAndOffersTheRewardsWhenOut()
        {
            // Started with no stage run, the next stage is expected 3500 to 3600 seconds away, and
            // the row's label is that time formatted by IntToTimeString.
            ArrangeTournament(0);
            StartGame();
            TournamentFighterInformation mine = Row(OpenOverview(OpenMenu()), Eligible);
            Assert.False(mine.IsLive());
            Assert.InRange(mine.TimeLeft(), 3500, 3600);
            Assert.Equal(Util.IntToTimeString(mine.TimeLeft()), Label(mine, "actionLabel").text);

            // Five stages run the tournament to its end; the fighter is expected out, so its row
            // shows the eliminated label and Claim.
            ArrangeStages(5);
            mine = Row(OpenOverview(OpenMenu()), Eligible);
            Assert.True(MyTeam.IsEliminated);
            Assert.True(Active(mine, "eliminatedLabel"));
            Assert.Equal("Claim", Label(mine, "actionLabel").text);
        }

        [Fact]
        public void FighterRowOfTheWinnerShowsTheWinnerAndOffersTheRewards()
        {
            // Raising three skills to 3000 is what lets this fighter win all five stages, which
            // the Winner assertion checks.
            server.State.Fighters.Single(f => f.Id == Eligible).Skills = new Dictionary<byte, short> { { 1, 3000 }, { 2, 3000 }, { 3, 3000 } };
            ArrangeTournament(5);
            StartGame();
            TournamentFighterInformation mine = Row(OpenOverview(OpenMenu()), Eligible);
            Assert.Equal(server.State.User.Id, Tournament.Winner);
            Assert.True(Active(mine, "winnerFX"));
            // The winner's row hides the tier label and shows the winner effect instead.
            Assert.False(Active(mine, "tierLabel"));
            Assert.Equal("Claim", Label(mine, "actionLabel").text);
        }

        [Fact]
        public void LeaveFromAWaitingFighterRowPaysTheLeavingFee()
        {
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { Eligible }, FightType.CompetitiveFighterVsFighter, TournamentTierType.Small));
            StartGame();
            // Read from the server before leaving, so both sides can be checked for the 5000 fee.
            int gold = server.State.User.Items[UserInfo.GoldId];
            TournamentOverview overview = OpenOverview(OpenMenu());

            Row(overview, Eligible).ActionButtonPressed();
            // On a waiting fighter the row's action asks to leave, with the cost text built by
            // GetTournamentLeavingStringWithCost.
            WaitForPopup(Util.GetTournamentLeavingStringWithCost()).YesBtnClicked();
            WaitForPopup("Tournament left.").OkBtnClicked();

            Assert.Null(MyTeam);
            Assert.Equal(gold - 5000, server.State.User.Items[UserInfo.GoldId]);
            Assert.Equal(gold - 5000, AccountState.User.Gold.Count);
            // The overview rebuilds its three rows after leaving; the wait ends when the fighter's
            // row no longer shows it enlisted.
            Assert.True(EngineHost.RunUntil(() => Rows(overview).Count == 3 && !Row(overview, Eligible).IsEnlisted(), 300));
        }

        [Fact]
        public void AdminToolsAreRefusedToANormalUser()
        {
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { Eligible }, FightType.CompetitiveFighterVsFighter, TournamentTierType.Small));
            StartGame();
            OpenMenu().OpenAdminTools();
            WaitForPopup("You're not authorized to do that.");
            // Refused for a normal user, the admin tools leave the tournament recruiting.
            Assert.Equal((byte)Common.Enums.TournamentState.Recruitment, Tournament.State);
        }

        [Fact]
        public void AdminToolsFillStartAndProceedTheTournamentForADeveloper()
        {
            // Developer level is set first, so the admin tools' own requests are authorized.
            server.State.User.AuthorizationLevel = (byte)UserAuthorizationLevel.Developer;
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { Eligible }, FightType.CompetitiveFighterVsFighter, TournamentTierType.Small));
            StartGame();
            var feed = new List<Dictionary<byte, object>>();
            // Feed events are collected from the listener to see the stage's outcome reach the
            // client.
            Zadzen.Operations.CustomOperations.PhotonPeerListener.Instance.AddEventSubscription(CustomNetwork.CustomEventCode.FeedEvent, feed.Add);
            TournamentMenu menu = OpenMenu();
            menu.OpenAdminTools();
            Assert.Contains(Tournament.Id.ToString(), Label(menu, "selectedObjectLabel").text);

            menu.AutofillPressed();
            WaitForPopup("Success!").OkBtnClicked();
            Assert.Equal((byte)Common.Enums.TournamentState.Standby, Tournament.State);
            // Autofill moves the tournament to Standby with both places of every stage-1 bracket
            // filled.
            Assert.All(Tournament.Brackets.Where(b => b.Stage == 1), b => Assert.True(b.FirstFighterId.HasValue && b.SecondFighterId.HasValue));

            menu.StartNowPressed();
            WaitForPopup("Success!").OkBtnClicked();
            Assert.Equal((byte)Common.Enums.TournamentState.Ongoing, Tournament.State);

            menu.ProceedPressed();
            WaitForPopup("Success!").OkBtnClicked();
            // Proceed fights stage 1, so every stage-1 bracket gets fight ids and the current
            // stage becomes 2.
            Assert.Equal(2, Tournament.CurrentStage);
            Assert.All(Tournament.Brackets.Where(b => b.Stage == 1), b => Assert.NotEmpty(b.FightIds));
            // The user hears of the stage through the feed: its fighter advanced, or its result.
            Assert.True(EngineHost.RunUntil(() => feed.Count > 0, 300));
            Assert.Equal(Eligible, Convert.ToInt64(feed[0][142]));
        }

        // The tree view fills the tournament (an admin tool) for a developer only; a normal user sees no popup.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BracketTreeAutofillsTheTournamentForADeveloperOnly(bool developer)
        {
            // Only in the developer case does opening the tree fill the tournament and add teams;
            // neither case may show a message popup.
            if (developer) server.State.User.AuthorizationLevel = (byte)UserAuthorizationLevel.Developer;
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { Eligible }, FightType.CompetitiveFighterVsFighter, TournamentTierType.Small));
            StartGame();
            OpenTree(MyTeamOnTheClient());
            EngineHost.RunFrames(200);
            Assert.Null(MessageShown());
            Assert.Equal(developer, Tournament.Teams.Count > 1);
        }

        [Fact]
        public void OverviewWhoseFightersRequestFailsShowsTheErrorWithoutTheLoading()
        {
            StartGame();
            TournamentMenu menu = OpenMenu();
            // UserFighters is swapped for a handler that always fails only after the menu is open,
            // so only the overview's request fails.
            server.Handlers[CustomOperationCode.UserFighters] = (request, state) => new Photon.OperationResponse { ReturnCode = (short)CustomErrorCode.OperationFailed };
            menu.OnOverview();
            Assert.True(EngineHost.RunUntil(() => MessageShown() != null, 300));
            Assert.False(Singleton<PopupSystem>.Instance.IsLoadingAnimationActive());
        }

        [Fact]
        public void GoingLiveCountsDownToMyMatchAndReplaysIt()
        {
            ArrangeTournament(0);
            StartGame();
            // The stage's fights are due in a moment.
            int start = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3;
            // Pulling the stage time three seconds ahead makes the row count as live; the write is
            // made while holding a lock on server.State.
            lock (server.State) Tournament.NextStagePeriod = start;
            TournamentFighterInformation mine = Row(OpenOverview(OpenMenu()), Eligible);
            Assert.True(mine.IsLive());

            // On a live row the action opens the fighter's information screen, which counts down
            // to the match.
            mine.ActionButtonPressed();
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is FighterInformation, 300));
            // The match starts at the stage's time; the countdown runs out after it and the replay of the fight plays.
            while (DateTimeOffset.UtcNow.ToUnixTimeSeconds() <= start) System.Threading.Thread.Sleep(100);
            // A Fight whose fight ID is nonzero means the replay loaded; it must be the last fight
            // of the fighter's stage-1 bracket.
            Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<Fight>() != null && UnityEngine.Object.FindObjectOfType<Fight>().fightData.ID != 0, 3000));
            BracketState match = Tournament.Brackets.Single(b => b.Stage == 1 && (b.FirstFighterId == Eligible || b.SecondFighterId == Eligible));
            Assert.Equal(match.FightIds.Last(), UnityEngine.Object.FindObjectOfType<Fight>().fightData.ID);
        }

        [Fact]
        public void JoinFromAFighterRowPaysTheFeeAndOpensTheBracketTree()
        {
            StartGame();
            int gold = server.State.User.Items[UserInfo.GoldId];

            // Entering pays the 5000 fee; after the joined popup the tree view opens with all 31
            // brackets.
            OpenInformation(Eligible).EnterPressed();
            WaitForPopup(I2.Loc.ScriptLocalization.Screens_Tournament.Tournament_Joined).OkBtnClicked();

            Assert.Equal(new[] { Eligible }, MyTeam.FighterIds);
            Assert.Equal((byte)TournamentTierType.Small, Tournament.Tier);
            Assert.Equal(gold - 5000, server.State.User.Items[UserInfo.GoldId]);
            var tree = Assert.IsType<TournamentTreeView>(Screens.CurrentScreen);
            Assert.True(EngineHost.RunUntil(() => Modules(tree).Count == 31, 300));
            Assert.Contains(Modules(tree), m => Label(m, "topName").text == "Tom Hale");
        }

        [Fact]
        public void JoinIsRefusedUnderLevelFiveOrWhenTheUserCannotPay()
        {
            server.State.User.Items[UserInfo.GoldId] = 9999;
            // Fighter 502 gets the eligible fighter's skills, so the only reason left to refuse it
            // is the gold.
            server.State.Fighters.Single(f => f.Id == 502).Skills = server.State.Fighters.Single(f => f.Id == Eligible).Skills;
            StartGame();
            // The level 2 fighter is refused while all 9999 gold is still unspent.
            OpenInformation(Novice).EnterPressed();
            WaitForPopup("Requirements not met").OkBtnClicked();

            // One entry paid, the 4999 gold left can't pay another.
            OpenInformation(Eligible).EnterPressed();
            WaitForPopup(I2.Loc.ScriptLocalization.Screens_Tournament.Tournament_Joined).OkBtnClicked();
            // 9999 - 5000 = 4999, one short of a second fee.
            Assert.Equal(4999, AccountState.User.Gold.Count);
            OpenInformation(502).EnterPressed();
            WaitForPopup("Requirements not met");

            // Only the first successful join reached the server: one team, holding only the
            // eligible fighter.
            Assert.Equal(new[] { Eligible }, Tournament.Teams.Single().FighterIds);
        }

        [Fact]
        public void LeaveFromABracketStillWaitingForAnOpponentPaysTheLeavingFee()
        {
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { Eligible }, FightType.CompetitiveFighterVsFighter, TournamentTierType.Small));
            StartGame();
            // Both amounts are read, since leaving costs 5000 gold and 2000 points.
            int gold = server.State.User.Items[UserInfo.GoldId], points = server.State.User.Items[UserInfo.PointsId];
            TournamentTreeView tree = OpenTree(MyTeamOnTheClient());

            // Selecting the fighter in a bracket still waiting for an opponent, then Info, asks to
            // leave.
            Modules(tree).Single(m => m.data.bracketDTO.FirstFighterId == Eligible).UpperFighterClicked();
            tree.InfoClicked();
            WaitForPopup("Leave the tournament? Leaving costs 5000 gold and 2000 points.").YesBtnClicked();
            WaitForPopup("Tournament left.").OkBtnClicked();

            Assert.Null(MyTeam);
            // Leaving also frees the fighter's place in every bracket.
            Assert.DoesNotContain(Tournament.Brackets, b => b.FirstFighterId == Eligible || b.SecondFighterId == Eligible);
            Assert.Equal(gold - 5000, server.State.User.Items[UserInfo.GoldId]);
            Assert.Equal(points - 2000, server.State.User.Items[UserInfo.PointsId]);
        }

        [Fact]
        public void BracketTreeShowsEveryStageWithItsFightersWinnersAndTheWinnersReward()
        {
            // One stage run, so stage-1 brackets have winners and later ones don't.
            ArrangeTournament(1);
            StartGame();
            TournamentTreeView tree = OpenTree(MyTeamOnTheClient());

            List<Tournament_ModuleDisplay> modules = Modules(tree);
            // Counts for stages 1 to 5 halve from 16 to 1.
            Assert.Equal(new[] { 16, 8, 4, 2, 1 }, Enumerable.Range(1, 5).Select(stage => modules.Count(m => m.data.bracketDTO.TournamentStage == stage)));
            // Stage 1 at the leaves (iteration 5), the final at the root; each in its stage's grid.
            Assert.All(modules, m => Assert.Equal(6 - m.data.bracketDTO.TournamentStage, (int)m.iteration));
            // A module of iteration i sits in stage grid i - 1: stage 1, iteration 5, in grid 4;
            // the final, iteration 1, in grid 0.
            Assert.All(modules, m => Assert.Same(tree.GetStageGridTransform((int)m.iteration - 1), m.transform.parent));
            BracketState decided = Tournament.Brackets.First(b => b.Stage == 1);
            Tournament_ModuleDisplay module = modules.Single(m => m.data.bracketDTO.BracketId == decided.Id);
            // topWon picks which portrait is the loser's and which side is clicked below.
            bool topWon = decided.WinnerFighterId == decided.FirstFighterId;
            Assert.Equal(decided.FirstFighterName, Label(module, "topName").text);
            // The loser's portrait greyed, the winner's white.
            UITexture loser = module.GetComponentsInChildren<UITexture>(true).First(t => t.name == (topWon ? "botPortrait" : "topPortrait"));
            UITexture winner = module.GetComponentsInChildren<UITexture>(true).First(t => t.name == (topWon ? "topPortrait" : "botPortrait"));
            Assert.Equal(Color.white, winner.color);
            Assert.NotEqual(Color.white, loser.color);

            // The winner's path: from its module through the next stage's.
            (topWon ? (Action)module.UpperFighterClicked : module.LowerFighterClicked)();
            Assert.True(module.GetComponentsInChildren<Transform>(true).First(t => t.name == "parentTrail").gameObject.activeSelf);
            Assert.True(tree.infoButton.activeSelf);
            // The reward: what the winner of a Small tournament gets.
            Assert.True(EngineHost.RunUntil(() => tree.GetComponentsInChildren<UILabel>().Any(l => l.name == UserInfo.GoldId.ToString()), 300));
            // The label exists only once the reward has loaded, hence the wait; it is named by the
            // gold id as a string.
            Assert.Equal("20000", Label(tree, UserInfo.GoldId.ToString()).text);
        }

        [Fact]
        public void BracketMatchShowsItsCountdownBeforeAndItsWinnerAfter()
        {
            // One stage run gives a fought stage-1 bracket and an unfought stage-2 one.
            ArrangeTournament(1);
            StartGame();
            TournamentTreeView tree = OpenTree(MyTeamOnTheClient());
            List<Tournament_ModuleDisplay> modules = Modules(tree);

            BracketState fought = Tournament.Brackets.First(b => b.Stage == 1);
            modules.Single(m => m.data.bracketDTO.BracketId == fought.Id).UpperFighterClicked();
            tree.InfoClicked();
            var after = (TournamentBreakdown)Screens.CurrentScreen;
            Assert.True(EngineHost.RunUntil(() => after.GetComponentsInChildren<Transform>(true).First(t => t.name == "postFightObject").gameObject.activeSelf, 300));
            bool firstWon = fought.WinnerFighterId == fought.FirstFighterId;
            // The red side is the first fighter, so its winner mark is on exactly when the first
            // fighter won.
            Assert.Equal(firstWon, after.GetComponentsInChildren<Transform>(true).First(t => t.name == "redWinnerUI").gameObject.activeSelf);
            Assert.Equal(fought.FirstFighterName, Label(after, "redName").text);
            // The breakdown scores of the fight, move group by group.
            Assert.True(EngineHost.RunUntil(() => after.Rows != null && after.Rows.Count > 0, 100));

            BracketState next = Tournament.Brackets.First(b => b.Stage == 2);
            modules.Single(m => m.data.bracketDTO.BracketId == next.Id).UpperFighterClicked();
            tree.InfoClicked();
            var before = (TournamentBreakdown)Screens.CurrentScreen;
            // The stage-2 breakdown counts as filled once bestOfLabel is no longer empty.
            Assert.True(EngineHost.RunUntil(() => Label(before, "bestOfLabel").text != "", 300));
            Assert.Equal("Round of 16", Label(before, "tierLabel").text);
            Assert.Equal("Best of 1", Label(before, "bestOfLabel").text);
            int secondsLeft = Tournament.NextStagePeriod.Value - Zadzen.Common.CustomDate.Now;
            // Range(secondsLeft - 2, 4) accepts secondsLeft - 2 through secondsLeft + 1, as the
            // label may have been set slightly before or after secondsLeft was read.
            Assert.Contains(Label(before, "timeLeftLabel").text, Enumerable.Range(secondsLeft - 2, 4).Select(seconds => Util.IntToTimeString(seconds)));
        }

        [Fact]
        public void RewardsAreShownAndClaimedOnceAfterTheFightersLastFight()
        {
            ArrangeTournament(5);
            StartGame();
            TournamentTeamDTO team = MyTeamOnTheClient();
            // After all five stages the team has a placement above 0, which makes the tree offer
            // its rewards.
            Assert.True(team.TournamentPlacement > 0);

            OpenTree(team);
            Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<SuccessPopup_Reward>() != null, 300));
            // Closing the reward popup claims the rewards; the client's gold then catches up with
            // the server's.
            UnityEngine.Object.FindObjectOfType<SuccessPopup_Reward>().CloseSuccess();
            Assert.True(EngineHost.RunUntil(() => MyTeam.HasClaimedRewards, 300));
            int gold = server.State.User.Items[UserInfo.GoldId];
            Assert.True(EngineHost.RunUntil(() => AccountState.User.Gold.Count == gold, 300));

            OpenTree(MyTeamOnTheClient());
            EngineHost.RunFrames(30);
            Assert.Null(UnityEngine.Object.FindObjectOfType<SuccessPopup_Reward>());
            // A second claim, sent straight to the server, is refused and the gold stays the same.
            var again = server.Handle((byte)CustomOperationCode.ClaimTournamentRewards, new ClaimTournamentRewardsRequest(Tournament.Id).ToDictionary());
            Assert.Equal((short)CustomErrorCode.ClaimTournamentRewardsFailed, again.ReturnCode);
            Assert.Equal(gold, server.State.User.Items[UserInfo.GoldId]);
        }

        [Fact]
        public void TournamentHelperSizesSeedsAndFees()
        {
            Assert.Equal(32, TournamentHelper.GetMaximumParticipantsForType(FightType.CompetitiveFighterVsFighter));
            Assert.Equal(16, TournamentHelper.GetMaximumParticipantsForType(FightType.CompetitiveGymVsGym));
            Assert.Equal(0, TournamentHelper.GetMaximumParticipantsForType(FightType.QuickFight));
            Assert.Equal(2, TournamentHelper.GetMaximumFightersPerBracket(FightType.CompetitiveFighterVsFighter));
            Assert.Equal(14, TournamentHelper.GetMaximumFightersPerBracket(FightType.CompetitiveGymVsGym));
            // Stage by stage the brackets of a 32-fighter tournament are seeded 0-15, 16-23, 24-27, 28-29, 30.
            Assert.Equal(new short[] { 0, 16, 24, 28, 30 }, Enumerable.Range(1, 5).Select(round => TournamentHelper.GetFighterVSFighterBaseSeedForRound((short)round)));
            Assert.Equal(new byte[] { 16, 8, 4, 2, 1 }, Enumerable.Range(1, 5).Select(stage => TournamentHelper.GetTotalBracketsPerTournamentStageAndType((short)stage, 3)));
            // Seed 29, in round 4's range 28-29, leads to 30; seed 17, in round 2's range 16-23,
            // leads to 24, the first seed of round 3.
            Assert.Equal(30, TournamentHelper.GetNextBracketSeedForRoundAndType(3, 4, 29));
            Assert.Equal(24, TournamentHelper.GetNextBracketSeedForRoundAndType(3, 2, 17));
            // Halvings while even: 24 -> 12 -> 6 -> 3.
            Assert.Equal(3, TournamentHelper.GetTotalTournamentStagesForParticipants(24));
            // 7 is odd from the start, so there is no halving and no stage.
            Assert.Equal(0, TournamentHelper.GetTotalTournamentStagesForParticipants(7));
            // Tiers 0, 1 and 2 each carry the same 5000 entry fee under that currency key.
            Assert.All(new byte[] { 0, 1, 2 }, tier => Assert.Equal(5000, TournamentHelper.GetDefaultEntryFees(tier).Single(fee => fee.Key == (CurrencyType)1002).Value));
            // The leaving fee's amounts, in order, are the 5000 and 2000 the leave popup names.
            Assert.Equal(new[] { 5000, 2000 }, TournamentHelper.GetLeavingFee().Values);
        }
    }
}
