/*
 * Drives the whole game engine against an in-process server. Each test starts the game, changes
 * the server's state or pushes events through it, then steps the engine with EngineHost.RunUntil
 * or RunFrames until the UI shows the screen or label it expects. PlaysAllItsRounds follows one
 * fight screen by screen: it collects the round labels, clicks through the breakdowns to the
 * result, and returns to the main screen. Push, Shown and ServerOp wrap three steps: a live feed
 * push, the wait for the notifier to show an entry, and a server call whose return code must be
 * zero.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using Common.Enums;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.DataTransferObjects.Feed;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Tournaments;
using CustomNetwork;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Common;
using Zadzen.Operations.Types;

namespace Game.Tests
{
    /// <summary>One session of the game: several fights in a row, the live feed's sentences and backlog, the secure-word prompt.</summary>
    [Collection("Engine")]
    public class SessionTests : GameTest
    {
        public override void Dispose()
        {
            // Tests here set the static CurrentLanguage to Spanish. Resetting it before the base
            // cleanup keeps later tests in the same collection from reading Spanish texts.
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
            base.Dispose();
        }

        private static int Rounds(FightState fight)
        {
            // This is the number of rounds the fight actually lasted, read from its DTO. It tells
            // PlaysAllItsRounds how many labels to expect, and it confirms the server made a full
            // three-round fight.
            return fight.Fight.ToDTO<FightDTO>().Rounds.Count;
        }

        // Watches the fight as the game plays it (each round's label as its clock runs, the breakdowns between rounds) to
        // its own result, then back to the gym.
        private static void PlaysAllItsRounds(FightState fight)
        {
            // labels gets a round's text only while the clock runs and only when it differs from
            // the last entry, so many frames on the same round add it once. A breakdown is clicked
            // only once its Rows exist, and the wait ends at the first result screen.
            int rounds = Rounds(fight);
            var labels = new List<string>();
            FightArenaResult result = null;
            Assert.True(EngineHost.RunUntil(() =>
            {
                var screen = Screens.CurrentScreen as FightArenaFight;
                if (screen != null && !screen.isClockStopped && labels.LastOrDefault() != Field<UILabel>(screen, "roundLabel").text) labels.Add(Field<UILabel>(screen, "roundLabel").text);
                var breakdown = Screens.CurrentScreen as FightArenaBreakdown;
                if (breakdown != null && breakdown.Rows != null) breakdown.OnButton();
                return (result = Screens.CurrentScreen as FightArenaResult) != null;
            }, 8000), "no result at " + Screens.CurrentScreen);
            // For a two-round fight, the expected list is exactly "Round 1/3", "Round 2/3". A
            // skipped or repeated round label fails here.
            Assert.Equal(Enumerable.Range(1, rounds).Select(r => "Round " + r + "/3"), labels);
            // The result's condition text must end with the last round reached. For a one-round
            // fight that is "Round 1/3".
            Assert.EndsWith("Round " + rounds + "/3", result.ResultCondition.text);
            // The label must read WIN exactly when the stored result is a red win; any other
            // result must read LOSS.
            Assert.Equal(fight.Result == (byte)Common.Types.FightResult.RedWinner ? "WIN" : "LOSS", Field<UILabel>(result, "resultLabel").text);
            // After the result, another breakdown comes before the gym. Its button is what leads
            // back to the main screen.
            result.OnButton();
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is FightArenaBreakdown, 300));
            ((FightArenaBreakdown)Screens.CurrentScreen).OnButton();
            Assert.True(EngineHost.RunUntil(MainScreenOpen, 600));
        }

        /// <summary>
        /// The full fight is replayed before and after a short live fight, so a short fight must
        /// not cut a later full one short.
        /// </summary>
        [Fact]
        public void FightsOfDifferentLengthsInOneGameEachPlayAllTheirRounds()
        {
            // A three-round fight of the user's fighter on the server, for its replay; an opponent that falls at the first blow.
            server.Handlers[CustomOperationCode.Fight](new FightRequest(503, 2, 0, 605).ToDictionary(), server.State);
            // The fight the handler just stored is the last one in the server's list.
            FightState full = server.State.Fights.Last();
            Assert.Equal(3, Rounds(full));
            FighterState fragile = server.State.Managers.SelectMany(m => m.Fighters).Single(f => f.Id == 606);
            fragile.MaxHealth = 1;
            // The fight and the weakened fighter are set on the server before the game starts and
            // loads its state.
            StartGame();

            Singleton<FightManager>.Instance.FetchReplay(503, 605, full.Id, FightType.QuickFight);
            PlaysAllItsRounds(full);

            // This opens the pre-fight screens for a real quick fight of fighter 503 against
            // fighter 606.
            NavigationBundlesHelper.OpenPreFightInfoBundleScreens(Singleton<GymManager>.Instance.Gym.GetOwnedFighter(503),
                new FighterInfo(FightHandlers.ToDTO(fragile)), FightType.QuickFight, FightOpponentType.openWeight);
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is FighterInformation && Screens.CurrentTitleWithCross != null, 600));
            // Interrupting the title bar's timer ends the countdown, and the game then requests
            // the fight. The next wait checks for it as a new server fight with 606 on the blue
            // side.
            Screens.CurrentTitleWithCross.InterruptTimer();
            Assert.True(EngineHost.RunUntil(() => server.State.Fights.Last().BlueId == 606, 600));
            // With 1 health, the opponent ends the fight within one or two rounds.
            Assert.InRange(Rounds(server.State.Fights.Last()), 1, 2);
            PlaysAllItsRounds(server.State.Fights.Last());

            Singleton<FightManager>.Instance.FetchReplay(503, 605, full.Id, FightType.QuickFight);
            PlaysAllItsRounds(full);
        }

        private void Push(FeedEventDTO feedEvent)
        {
            // The event reaches the game as a server push, the same way live feed entries arrive.
            server.PushEvent((byte)CustomEventCode.FeedEvent, feedEvent.ToDictionary());
        }

        // The sentence the live event notifier shows once the entry made at that time has come.
        private static string Shown(int created)
        {
            // The wait matches on the created time, so an entry shown earlier is not mistaken for
            // this one. Each pushed entry therefore needs a created value unique within the test.
            Assert.True(EngineHost.RunUntil(() => LiveEventNotifier.Instance.Shown is FeedEntryData && ((FeedEntryData)LiveEventNotifier.Instance.Shown).created == created, 300));
            return LiveEventNotifier.Instance.MessageLabel.text;
        }

        private void ServerOp(CustomOperationCode code, Zadzen.Operations.DataTransferObjects.BaseDTO request)
        {
            // Any nonzero return code fails the test at the call that caused it.
            Assert.Equal(0, server.Handle((byte)code, request.ToDictionary()).ReturnCode);
        }

        private void Join(TournamentTierType tier)
        {
            // Only fighter 503 is entered, at the given tier of the competitive
            // fighter-versus-fighter kind.
            ServerOp(CustomOperationCode.JoinTournament, new JoinTournamentRequest(new[] { 503L }, FightType.CompetitiveFighterVsFighter, tier));
        }

        [Fact]
        public void EachFeedKindShowsItsSentenceWithTheNamesTierAndTimeItCarries()
        {
            StartGame();
            string tom = server.State.Fighters.Single(f => f.Id == 503).Name;
            // now starts 6 below CustomDate.Now, and each push pre-increments it. The six entries
            // (three kinds in two languages) get the distinct times Now-5 to Now.
            int now = CustomDate.Now - 6;
            foreach (var sentences in new[] { new[] { "English", tom + "'s fight against Bruno Novak starts now!", tom + "'s Grand tournament fight starts in 1h!", tom + " advanced to the Quarterfinal! Next fight in 10m." },
                new[] { "Spanish", "¡El combate de " + tom + " contra Bruno Novak empieza ahora!", "¡El combate de " + tom + " en el Gran torneo empieza en 1h!", "¡" + tom + " avanza a la siguiente fase: Cuartos de final! Próximo combate en 10m." } })
            {
                // Each row holds the language and then the expected sentences for the three feed
                // kinds, in push order.
                I2.Loc.LocalizationManager.CurrentLanguage = sentences[0];
                Push(new StartFightFeedEventDTO { Created = ++now, FighterId = 503, OpponentId = 601, OpponentName = "Bruno Novak" });
                Assert.Equal(sentences[1], Shown(now));
                // The expected sentences show a start 3630 ahead as "1h", and the next push's 630
                // ahead as "10m". Round 3 is shown as the quarterfinal.
                Push(new TournamentNextMatchupFeedEventDTO { Created = ++now, FighterId = 503, TournamentType = (byte)TournamentTierType.Grand, TournamentId = 1, MatchupStart = CustomDate.Now + 3630 });
                Assert.Equal(sentences[2], Shown(now));
                Push(new TournamentAdvancingBracketFeedEventDTO { Created = ++now, FighterId = 503, TournamentId = 1, MatchupStart = CustomDate.Now + 630, Round = 3 });
                Assert.Equal(sentences[3], Shown(now));
            }

            // A Large tournament that the server runs to its end: its last word to the user is the fighter's result in that tier.
            server.State.User.AuthorizationLevel = (byte)UserAuthorizationLevel.Developer;
            // The user was raised to Developer just before the AdminTournament calls below.
            Join(TournamentTierType.Large);
            GameServerStandIn.TournamentState tournament = server.State.Tournaments.Single();
            ServerOp(CustomOperationCode.AdminTournament, new AdminTournamentRequest(tournament.Id, AdminTournamentOperation.AutoFill));
            ServerOp(CustomOperationCode.AdminTournament, new AdminTournamentRequest(tournament.Id, AdminTournamentOperation.StartNow));
            // Proceed is called until the server reports Finished. Nothing else bounds this loop.
            while (tournament.State != (byte)Common.Enums.TournamentState.Finished)
            {
                ServerOp(CustomOperationCode.AdminTournament, new AdminTournamentRequest(tournament.Id, AdminTournamentOperation.Proceed));
            }
            Assert.True(EngineHost.RunUntil(() => LiveEventNotifier.Instance.Shown is TournamentResultFeedEvent, 300));
            // The language is still Spanish from the loop's last row. The pattern accepts a win, a
            // second place or another finish, with or without the opening "¡".
            Assert.Matches("^¡?" + tom + " (ganó|quedó segundo en|terminó) el Torneo grande(!|\\.)$", LiveEventNotifier.Instance.MessageLabel.text);
        }

        [Fact]
        public void FeedEntryOfAFightStartOrAnAdvancedBracketOpensTheOverviewWithMyFightersTournamentRows()
        {
            StartGame();
            var errors = new List<string>();
            // Exceptions logged inside the game do not reach the test. Collecting them lets the
            // final assertion fail on any of them.
            Application.logMessageReceived += (condition, stack, type) => { if (type == LogType.Exception) errors.Add(condition + stack); };
            // Joining first gives fighter 503 a tournament team for the overview rows to carry.
            Join(TournamentTierType.Small);
            int now = CustomDate.Now;
            foreach (FeedEventDTO entry in new FeedEventDTO[] { new StartFightFeedEventDTO { Created = now - 1, FighterId = 503, OpponentName = "Bruno Novak" },
                new TournamentAdvancingBracketFeedEventDTO { Created = now, FighterId = 503, TournamentId = 1, MatchupStart = now + 600, Round = 2 } })
            {
                Push(entry);
                Shown(entry.Created);
                LiveEventNotifier.Instance.OnClick();
                var rows = new TournamentFighterInformation[0];
                // rows is assigned inside the condition, so the three rows found when the wait
                // succeeds stay available after it.
                Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen is TournamentOverview && (rows = Screens.CurrentScreen.GetComponentsInChildren<TournamentFighterInformation>()).Length == 3, 300));
                // Only fighter 503 joined, so its row carries the joined tournament's id and
                // fighter 501's row has no team.
                Assert.Equal(server.State.Tournaments.Single().Id, rows.Single(r => r.FighterBase.ID == 503).tournamentTeamDTO.GetTournament().TournamentId);
                Assert.Null(rows.Single(r => r.FighterBase.ID == 501).tournamentTeamDTO);
                // The overview gets 30 frames to settle. It is then closed by its cross, and the
                // main screen must be back before the next entry is clicked.
                EngineHost.RunFrames(30);
                Screens.CurrentTitleWithCross.OnCrossClose();
                Assert.True(MainScreenOpen());
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void BacklogKeepsTheNewest30EntriesAcrossARestart()
        {
            StartGame();
            int first = CustomDate.Now - 1000;
            // These are 30 entries with created times first to first+29, each naming a different
            // opponent.
            for (int i = 0; i < 30; i++) Push(new StartFightFeedEventDTO { Created = first + i, FighterId = 501, OpponentName = "Opponent " + i });
            // Waiting for the last entry makes sure all 30 arrived before the disconnect.
            Shown(first + 29);

            // Disconnecting, stopping the server, resetting the engine and starting a new server
            // restarts the game. The backlog checked at the end is read from PlayerPrefs, which
            // this restart leaves in place.
            PhotonNetwork.Disconnect();
            server.Stop();
            EngineHost.Reset();
            server = new GameServer();
            StartGame();
            for (int i = 30; i < 45; i++) Push(new StartFightFeedEventDTO { Created = first + i, FighterId = 501, OpponentName = "Opponent " + i });
            Shown(first + 44);

            // After 45 entries, slots feedItem_0 to feedItem_29 must hold created times first+15
            // to first+44. The 15 oldest are dropped, and slot 0 holds the oldest entry kept.
            Assert.Equal(Enumerable.Range(first + 15, 30), Enumerable.Range(0, 30).Select(i => FeedManager.Instance.StringToFeedData(PlayerPrefs.GetString("feedItem_" + i)).created));
        }

        [Fact]
        public void SecureDeletePromptNamesItsWordAndConfirmsOnThatWordOnly()
        {
            StartGame();
            // The popup is the PopupSystem's private instance, so it is the same object for both
            // languages.
            var secure = Field<SecureDeletePopup>(Singleton<PopupSystem>.Instance, "secureDeletePopup");
            int confirmed = 0;
            // Each row holds the language, the expected prompt and a wrong word that is then
            // typed.
            foreach (var prompt in new[] { new[] { "English", "Type Delete to confirm", "DELETED" }, new[] { "Spanish", "Escribe Delete para confirmar", "BORRAR" } })
            {
                I2.Loc.LocalizationManager.CurrentLanguage = prompt[0];
                Singleton<PopupSystem>.Instance.ShowSecureDeletePopup("Delete the gym?", () => confirmed++, null, "Delete");
                Assert.Equal(prompt[1], Field<UILabel>(secure, "secureLabel").text);
                // A wrong word must show the no-match message and leave the confirm callback
                // uncalled.
                Field<UIInput>(secure, "input").value = prompt[2];
                secure.YesBtnClicked();
                Assert.Equal(I2.Loc.ScriptLocalization.Screens_Popup.game_noMatchKeyphrase, MessageShown());
                Assert.Equal(0, confirmed);

                Singleton<PopupSystem>.Instance.ShowSecureDeletePopup("Delete the gym?", () => confirmed++, null, "Delete");
                // Lowercase "delete" confirms in both languages. The word to type stays the one
                // passed in, whatever the language, and its case does not matter.
                Field<UIInput>(secure, "input").value = "delete";
                secure.YesBtnClicked();
                Assert.Equal(1, confirmed);
                // The counter goes back to zero so the next language's first check again expects
                // no confirmation.
                confirmed = 0;
            }
        }
    }
}
