/*
 * Feed events are sent to the running game through the test server's event channel. Each test then
 * runs engine frames until the live notifier shows an event or a backlog slot in PlayerPrefs
 * fills. It then checks the shown sentence, the stored entry and where a tap on the notifier
 * leads. Backlog slots are read by index under the "feedItem_" key prefix, and the backlog
 * survives a full engine and server restart.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects.Feed;
using CustomNetwork;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Common;
using Zadzen.Operations.Types;

namespace Game.Tests
{
    /// <summary>The live feed: events the server stand-in pushes reach FeedManager, the notifier and the backlog.</summary>
    [Collection("Engine")]
    public class FeedTests : GameTest
    {
        private void Push(FeedEventDTO feedEvent)
        {
            // The DTO is turned into its Photon parameter dictionary and pushed under the feed
            // event code, so it arrives as the server's own feed events would.
            server.PushEvent((byte)CustomEventCode.FeedEvent, feedEvent.ToDictionary());
        }

        private static string Backlog(int index)
        {
            // Unity's GetString returns "" for a missing key, so an empty result means no entry
            // was stored at that index.
            return PlayerPrefs.GetString("feedItem_" + index);
        }

        [Fact]
        public void TournamentResultIsShownWithItsSentenceKeptInTheBacklogAndFollowed()
        {
            StartGame();

            Push(new TournamentResultFeedEventDTO { Created = CustomDate.Now, FighterId = 501, TournamentType = 1, TournamentId = 1, Placement = 1 });

            Assert.True(EngineHost.RunUntil(() => LiveEventNotifier.Instance.Shown != null, 300));
            Assert.IsType<TournamentResultFeedEvent>(LiveEventNotifier.Instance.Shown);
            // The sentence takes the fighter's name from the server's state, so it matches
            // whatever name that fighter was seeded with.
            Assert.Equal(server.State.Fighters.Find(f => f.Id == 501).Name + " won the Large tournament!", LiveEventNotifier.Instance.MessageLabel.text);
            // The stored entry is serialized text, and it records the event's subclass as 3.
            Assert.Contains("\"subClass\":3", Backlog(0));

            LiveEventNotifier.Instance.OnClick();
            // The screen is checked right after the tap, so this navigation happens without
            // waiting for further frames.
            Assert.Equal(MMAScreen_Type.Fight_Tournament_Menu, Singleton<ScreensManager>.Instance.CurrentScreen.ScreenType);
        }

        [Fact]
        public void BacklogKeepsTheEntriesAcrossARestartInTheOrderTheyWereMade()
        {
            StartGame();
            Push(new TournamentNextMatchupFeedEventDTO { Created = CustomDate.Now - 60, FighterId = 502, TournamentType = 1, TournamentId = 1, MatchupStart = CustomDate.Now + 3600 });
            Assert.True(EngineHost.RunUntil(() => Backlog(0) != "", 300));

            // The game and its server start again; the backlog stays in the player's prefs.
            PhotonNetwork.Disconnect();
            // The client disconnects before the server stops and the engine resets, so the second
            // StartGame begins fresh while PlayerPrefs keep the first entry.
            server.Stop();
            EngineHost.Reset();
            server = new GameServer();
            StartGame();
            Push(new StartFightFeedEventDTO { Created = CustomDate.Now - 120, FighterId = 501, OpponentId = 601, OpponentName = "Rico Vega", MatchType = 0 });
            Assert.True(EngineHost.RunUntil(() => Backlog(1) != "", 300));

            // The entry pushed after the restart sits at index 0, and the earlier one has moved to
            // index 1.
            FeedEntryData first = FeedManager.Instance.StringToFeedData(Backlog(0));
            Assert.Equal(EFeedEventType.StartFight, first.subClass);
            Assert.Equal(EFeedEventType.TournamentNextMatchup, FeedManager.Instance.StringToFeedData(Backlog(1)).subClass);
            // Index 2 being empty shows exactly two entries are kept.
            Assert.Equal("", Backlog(2));
            // Rebuilding the event from the parsed entry alone gives the full sentence, with the
            // opponent's name taken from the stored data.
            Assert.Equal(server.State.Fighters.Find(f => f.Id == 501).Name + "'s fight against Rico Vega starts now!", new StartFightFeedEvent(first).GetMessage());
        }

        [Fact]
        public void UnknownEventTypeIsRefusedAndABracketEventLeadsToTheTournament()
        {
            StartGame();

            // A type value of 9 matches no feed event class, so after 60 frames nothing is shown
            // and nothing is stored.
            server.PushEvent((byte)CustomEventCode.FeedEvent, new Dictionary<byte, object> { { (byte)DtoCode.FlyEventType, 9 }, { 35, CustomDate.Now } });
            EngineHost.RunFrames(60);
            Assert.Null(LiveEventNotifier.Instance.Shown);
            Assert.Equal("", Backlog(0));

            Push(new TournamentAdvancingBracketFeedEventDTO { Created = CustomDate.Now, FighterId = 503, TournamentType = 1, TournamentId = 1, MatchupStart = CustomDate.Now + 600, Round = 2 });
            Assert.True(EngineHost.RunUntil(() => LiveEventNotifier.Instance.Shown != null, 300));
            LiveEventNotifier.Instance.OnClick();
            // Unlike the tournament result, this navigation is awaited over frames before the
            // overview screen is current.
            Assert.True(EngineHost.RunUntil(() => Singleton<ScreensManager>.Instance.CurrentScreen is TournamentOverview, 300));
        }
    }
}
