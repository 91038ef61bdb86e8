/*
 * Opens the highscore screens through the taps a player makes and checks both the ranks each list
 * shows and the requests the client sent. The constructor wraps the server's GetHighscores handler
 * so every request is recorded, then starts the game and opens the highscore index. Helpers open a
 * tile, pick dropdown options, scroll, and read ranks back once the list has data. Expected counts
 * come from the server's seeded managers and fighters, so the assertions follow the seed rather
 * than fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using Zadzen.Operations.Types;

namespace Game.Tests
{
    /// <summary>The highscore jobs from the highscore menu's tiles, with the rows read back from the list's grid.</summary>
    [Collection("Engine")]
    public class HighscoreTests : GameTest
    {
        /// <summary>
        /// Every GetHighscores request in arrival order; tests read the last one for its skip,
        /// type, region, gender, weight and nationality.
        /// </summary>
        private readonly List<GetHighscoresRequest> requests = new List<GetHighscoresRequest>();

        public HighscoreTests()
        {
            // The seeded handler is kept so the wrapper can record each request and then answer it
            // exactly as before.
            OperationHandler highscores = server.Handlers[CustomOperationCode.GetHighscores];
            server.Handlers[CustomOperationCode.GetHighscores] = (request, state) =>
            {
                // Additions are taken under a lock, and the request is converted to its DTO before
                // being stored.
                lock (requests) requests.Add(request.ToDTO<GetHighscoresRequest>());
                return highscores(request, state);
            };
            StartGame();
            // Every test starts on the highscore index, whose tile 0 opens the fighter list and
            // tile 1 the manager list.
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_HighScore_Index);
        }

        private static T OpenTile<T>(int tile) where T : MMAScreen
        {
            // Clicks the tile's grid element directly and expects the current screen to already be
            // T, with no frames run.
            Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>()[tile].OnGridElementClicked();
            return Assert.IsType<T>(Screens.CurrentScreen);
        }

        private int[] Rows(MMAScreen screen)
        {
            LoopScrollViewManager list = screen.GetComponentInChildren<LoopScrollViewManager>();
            // Waits up to 2000 frames for any rows, then runs 5 more frames before the ranks are
            // read.
            Assert.True(EngineHost.RunUntil(() => list.itemDatas.Count > 0, 2000));
            EngineHost.RunFrames(5);
            return list.itemDatas.Cast<HighscoreDTO>().Select(r => r.Rank).ToArray();
        }

        private static void Choose(MMAScreen screen, string dropdown, string option)
        {
            DropDownGrid grid = screen.GetComponentsInChildren<DropDownGrid>(true).First(d => d.name == dropdown);
            grid.ToggleOpen();
            // The dropdown is opened first, then the item whose value equals the option text is
            // clicked.
            grid.GetComponentsInChildren<DropdownGridItem>(true).First(i => i.GetValue().Value == option).OnClick();
        }

        private static int[] Ranks(int from, int to)
        {
            // Inclusive range: Ranks(4, 9) is 4, 5, 6, 7, 8, 9.
            return Enumerable.Range(from, to - from + 1).ToArray();
        }

        // The fighters of the highscores (the user's recruited ones and the other managers'), with their manager's country.
        private int Fighters(Func<byte, bool> nationality, Func<FighterState, bool> fighter)
        {
            // Pairs each fighter with a nationality, other managers' fighters with their manager's
            // and the user's recruited fighters with the user's, then counts the pairs that pass
            // both filters.
            return server.State.Managers.SelectMany(m => m.Fighters.Select(f => new KeyValuePair<byte, FighterState>(m.Nationality, f)))
                .Concat(server.State.Fighters.Where(f => f.IsRecruited).Select(f => new KeyValuePair<byte, FighterState>(server.State.User.Nationality, f)))
                .Count(p => nationality(p.Key) && fighter(p.Value));
        }

        private void Scroll(LoopScrollViewManager list)
        {
            // Moves the view down by the full content height and releases it, then gives the list
            // 10 frames to ask for and show another page.
            list.mScrollView.MoveRelative(new Vector3(0, list.itemDatas.Count * list.mGrid.cellHeight, 0));
            list.mScrollView.Press(false);
            EngineHost.RunFrames(10);
        }

        [Fact]
        public void FighterListFollowsRegionGenderAndWeightClass()
        {
            HighScoreFighter screen = OpenTile<HighScoreFighter>(0);
            // The test counts nationalities 1 and 2 as Europe.
            Func<byte, bool> europe = n => n == 1 || n == 2;

            // A first page holds 20 rows.
            Assert.Equal(Ranks(1, 20), Rows(screen));

            Choose(screen, "regionDropdown", "Europe");
            Assert.Equal(Ranks(1, Fighters(europe, f => true)), Rows(screen));

            Choose(screen, "genderDropdown", "Women");
            Assert.Equal(Ranks(1, Fighters(europe, f => f.Gender == 2)), Rows(screen));

            // Choosing the any-gender text clears the gender filter before a weight class is
            // picked.
            Choose(screen, "genderDropdown", I2.Loc.ScriptLocalization.Screens_Highscore.anyGender);
            Assert.Equal(Ranks(1, Fighters(europe, f => true)), Rows(screen));
            Choose(screen, "weightClassDropdown", "Welterweight");
            // Picking a weight class switches gender to men: only European men of that class are
            // ranked, the label reads Men, the last request carries region, gender and weight, and
            // the filler is flagged as weight-restricted.
            Assert.Equal(Ranks(1, Fighters(europe, f => f.Gender == 1 && new FighterInfoDTO { Weight = f.Weight }.WeightClass() == "Welterweight")), Rows(screen));
            Assert.Equal("Men", screen.GetComponentsInChildren<UILabel>(true).First(l => l.name == "genderLabel").text);
            GetHighscoresRequest last = requests.Last();
            Assert.Equal(new byte?[] { 1, 1, 5 }, new[] { last.Region, last.Gender, last.Weight });
            Assert.True(HighscoreFighterFiller.restrictedWeight);
        }

        [Fact]
        public void ManagerListStartsUnderMyRankAndSwitchesToGymsAndBack()
        {
            HighScoreManager screen = OpenTile<HighScoreManager>(1);
            // The list holds every other manager plus the user.
            Assert.Equal(Ranks(1, server.State.Managers.Count + 1), Rows(screen));

            // my points rank is 6 of 8: "Your Rank" starts three above, at skip 3
            Choose(screen, "filterDropdown", "Your Rank");
            // Your Rank asks from three ranks above the user's: rank 6 gives skip 3 and rows from
            // rank 4 to the end.
            Assert.Equal(Ranks(4, server.State.Managers.Count + 1), Rows(screen));
            Assert.Equal(3, requests.Last().Skip);

            // Prestige mode replaces the screen with the gym list, which asks for TopGyms; points
            // mode then returns and asks for TopManagers.
            screen.GoToPrestigeMode();
            HighScoreGym gyms = Assert.IsType<HighScoreGym>(Screens.CurrentScreen);
            Assert.Equal(Ranks(1, server.State.Managers.Count + 1), Rows(gyms));
            Assert.Equal(Common.Enums.HighscoreType.TopGyms, (Common.Enums.HighscoreType)requests.Last().Type);

            gyms.GoToPointsMode();
            Assert.IsType<HighScoreManager>(Screens.CurrentScreen);
            Rows(Screens.CurrentScreen);
            Assert.Equal(Common.Enums.HighscoreType.TopManagers, (Common.Enums.HighscoreType)requests.Last().Type);
            // Going back from the manager list lands on the index, not on the gym list visited in
            // between.
            Screens.OpenPreviousBundleScreen();
            Assert.IsType<HighScoreIndex>(Screens.CurrentScreen);
        }

        [Fact]
        public void YourRankStartsFromTheRankOfTheChosenRegionOrCountry()
        {
            HighScoreManager screen = OpenTile<HighScoreManager>(1);
            Rows(screen);

            // in Europe I am 4th of 5: skip 1
            Choose(screen, "regionDropdown", "Europe");
            Assert.Equal(Ranks(1, 5), Rows(screen));
            Choose(screen, "filterDropdown", "Your Rank");
            // Rank 4 minus 3 gives skip 1, so the rows run from 2 to 5; the request carries the
            // region and no nationality.
            Assert.Equal(Ranks(2, 5), Rows(screen));
            Assert.Equal(new object[] { 1, (byte?)1, null }, new object[] { requests.Last().Skip, requests.Last().Region, requests.Last().NationalityId });

            // in my country I am 3rd of 3: skip 0, and the country goes as the nationality
            string country = Zadzen.Storage.Storage.GetGrid<Common.Models.StorageModels.GridStorageItems.NationalityGSI>().Get(AccountState.User.NationalityID).Name;
            // Choosing the user's own country by its stored name sends a nationality instead of a
            // region: rank 3 of 3 gives 3 - 3 = 0 as the skip.
            Choose(screen, "regionDropdown", country);
            Assert.Equal(Ranks(1, 3), Rows(screen));
            Assert.Equal(new object[] { 0, null, (byte?)AccountState.User.NationalityID }, new object[] { requests.Last().Skip, requests.Last().Region, requests.Last().NationalityId });
        }

        [Fact]
        public void ScrollingAsksForTheNextPageAndStopsWhenTheRanksGoBackwards()
        {
            HighScoreFighter screen = OpenTile<HighScoreFighter>(0);
            LoopScrollViewManager list = screen.GetComponentInChildren<LoopScrollViewManager>();
            Assert.Equal(Ranks(1, 20), Rows(screen));

            // the next page, shorter than a page, ends the list
            Scroll(list);
            // The second page asks from skip 20.
            Assert.Equal(20, requests.Last().Skip);
            Assert.Equal(Ranks(1, Fighters(n => true, f => true)), list.itemDatas.Cast<HighscoreDTO>().Select(r => r.Rank));
            // Once a short page has ended the list, a further scroll sends no request.
            int asked = requests.Count;
            Scroll(list);
            Assert.Equal(asked, requests.Count);

            // a full list of 20: the page after it comes back with ranks from the start, and the list stops there
            Choose(screen, "genderDropdown", "Men");
            // Exactly 20 men fill one page.
            Assert.Equal(Ranks(1, 20), Rows(screen));
            Scroll(list);
            Assert.Equal(20, requests.Last().Skip);
            // The page after those 20 comes back starting from rank 1 again; the list keeps its 20
            // rows rather than appending them, and stops asking.
            Assert.Equal(Ranks(1, 20), list.itemDatas.Cast<HighscoreDTO>().Select(r => r.Rank));
            asked = requests.Count;
            Scroll(list);
            Assert.Equal(asked, requests.Count);
        }

        [Fact]
        public void FailedRanksShowAPopupAndGoBack()
        {
            // GetHighscoreRanks is answered with OperationFailed before the manager tile is
            // opened.
            server.Handlers[CustomOperationCode.GetHighscoreRanks] = (request, state) => new Photon.OperationResponse { ReturnCode = (short)CustomErrorCode.OperationFailed };

            OpenTile<HighScoreManager>(1);
            MessagePopup popup = null;
            Assert.True(EngineHost.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<MessagePopup>()) != null, 2000));
            // The popup shows the error code's enum name as its text.
            Assert.Equal(CustomErrorCode.OperationFailed.ToString(), popup.GetComponentsInChildren<UILabel>().First(l => l.name == "textLabel").text);

            // Confirming returns to the index with the loading animation off, and no highscores
            // request was ever sent, so a failed rank lookup stops the list before it loads.
            popup.OkBtnClicked();
            Assert.IsType<HighScoreIndex>(Screens.CurrentScreen);
            Assert.False(Singleton<PopupSystem>.Instance.IsLoadingAnimationActive());
            Assert.Empty(requests);
        }
    }
}
