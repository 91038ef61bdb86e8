using System;
using System.Collections.Generic;
using System.IO;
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
    public class HighscoreTests : IDisposable
    {
        private readonly GameServer server = new GameServer();
        private readonly List<GetHighscoresRequest> requests = new List<GetHighscoresRequest>();

        public HighscoreTests()
        {
            EngineHost.Reset();
            EngineSettings.PersistentDataPath = Path.Combine(Path.GetTempPath(), "mma-tests-" + Guid.NewGuid().ToString("N"));
            server.Start();
            OperationHandler highscores = server.Handlers[CustomOperationCode.GetHighscores];
            server.Handlers[CustomOperationCode.GetHighscores] = (request, state) =>
            {
                lock (requests) requests.Add(request.ToDTO<GetHighscoresRequest>());
                return highscores(request, state);
            };
            new GameObject("GameManager").AddComponent<GameManager>();
            Assert.True(EngineHost.RunUntil(() => Screens.CurrentScreen != null && Screens.CurrentScreen.ScreenType == MMAScreen_Type.Main, 20000));
            Screens.OpenNewBundleScreen(MMAScreen_Type.Manager_HighScore_Index);
        }

        public void Dispose()
        {
            PhotonNetwork.Disconnect();
            server.Stop();
            EngineHost.Reset();
        }

        private static ScreensManager Screens { get { return Singleton<ScreensManager>.Instance; } }

        private static T OpenTile<T>(int tile) where T : MMAScreen
        {
            Screens.CurrentScreen.GetComponentsInChildren<GIBigSelect>()[tile].OnGridElementClicked();
            return Assert.IsType<T>(Screens.CurrentScreen);
        }

        private int[] Rows(MMAScreen screen)
        {
            LoopScrollViewManager list = screen.GetComponentInChildren<LoopScrollViewManager>();
            Assert.True(EngineHost.RunUntil(() => list.itemDatas.Count > 0, 2000));
            EngineHost.RunFrames(5);
            return list.itemDatas.Cast<HighscoreDTO>().Select(r => r.Rank).ToArray();
        }

        private static void Choose(MMAScreen screen, string dropdown, string option)
        {
            DropDownGrid grid = screen.GetComponentsInChildren<DropDownGrid>(true).First(d => d.name == dropdown);
            grid.ToggleOpen();
            grid.GetComponentsInChildren<DropdownGridItem>(true).First(i => i.GetValue().Value == option).OnClick();
        }

        private static int[] Ranks(int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).ToArray();
        }

        private int Fighters(Func<ManagerState, bool> manager, Func<RankedFighterState, bool> fighter)
        {
            return server.State.Managers.Where(manager).SelectMany(m => m.Fighters).Count(fighter);
        }

        [Fact]
        public void FighterListFollowsRegionGenderAndWeightClass()
        {
            HighScoreFighter screen = OpenTile<HighScoreFighter>(0);
            Func<ManagerState, bool> europe = m => m.Id == server.State.User.Id || m.Nationality == 1 || m.Nationality == 2;

            Assert.Equal(Ranks(1, Fighters(m => true, f => true)), Rows(screen));

            Choose(screen, "regionDropdown", "Europe");
            Assert.Equal(Ranks(1, Fighters(europe, f => true)), Rows(screen));

            Choose(screen, "genderDropdown", "Women");
            Assert.Equal(Ranks(1, Fighters(europe, f => f.Gender == 2)), Rows(screen));

            Choose(screen, "genderDropdown", I2.Loc.ScriptLocalization.Screens_Highscore.anyGender);
            Assert.Equal(Ranks(1, Fighters(europe, f => true)), Rows(screen));
            Choose(screen, "weightClassDropdown", "Lightweight");
            Assert.Equal(Ranks(1, Fighters(europe, f => f.Gender == 1 && f.WeightClass == 1)), Rows(screen));
            Assert.Equal("Men", screen.GetComponentsInChildren<UILabel>(true).First(l => l.name == "genderLabel").text);
            GetHighscoresRequest last = requests.Last();
            Assert.Equal(new byte?[] { 1, 1, 1 }, new[] { last.Region, last.Gender, last.Weight });
            Assert.True(HighscoreFighterFiller.restrictedWeight);
        }

        [Fact]
        public void ManagerListStartsUnderMyRankAndSwitchesToGymsAndBack()
        {
            HighScoreManager screen = OpenTile<HighScoreManager>(1);
            Assert.Equal(Ranks(1, server.State.Managers.Count), Rows(screen));

            // my points rank is 6 of 9: "Your Rank" starts three above, at skip 3
            Choose(screen, "filterDropdown", "Your Rank");
            Assert.Equal(Ranks(4, server.State.Managers.Count), Rows(screen));
            Assert.Equal(3, requests.Last().Skip);

            screen.GoToPrestigeMode();
            HighScoreGym gyms = Assert.IsType<HighScoreGym>(Screens.CurrentScreen);
            Assert.Equal(Ranks(1, server.State.Managers.Count), Rows(gyms));
            Assert.Equal(Common.Enums.HighscoreType.TopGyms, (Common.Enums.HighscoreType)requests.Last().Type);

            gyms.GoToPointsMode();
            Assert.IsType<HighScoreManager>(Screens.CurrentScreen);
            Rows(Screens.CurrentScreen);
            Assert.Equal(Common.Enums.HighscoreType.TopManagers, (Common.Enums.HighscoreType)requests.Last().Type);
            Screens.OpenPreviousBundleScreen();
            Assert.IsType<HighScoreIndex>(Screens.CurrentScreen);
        }

        [Fact]
        public void YourRankStartsFromTheRankOfTheChosenRegionOrCountry()
        {
            HighScoreManager screen = OpenTile<HighScoreManager>(1);
            Rows(screen);

            // in Europe I am 5th of 6: skip 2
            Choose(screen, "regionDropdown", "Europe");
            Assert.Equal(Ranks(1, 6), Rows(screen));
            Choose(screen, "filterDropdown", "Your Rank");
            Assert.Equal(Ranks(3, 6), Rows(screen));
            Assert.Equal(new object[] { 2, (byte?)1, null }, new object[] { requests.Last().Skip, requests.Last().Region, requests.Last().NationalityId });

            // in my country I am 3rd of 4: skip 0, and the country goes as the nationality
            string country = Zadzen.Storage.Storage.GetGrid<Common.Models.StorageModels.GridStorageItems.NationalityGSI>().Get(AccountState.User.NationalityID).Name;
            Choose(screen, "regionDropdown", country);
            Assert.Equal(Ranks(1, 4), Rows(screen));
            Assert.Equal(new object[] { 0, null, (byte?)AccountState.User.NationalityID }, new object[] { requests.Last().Skip, requests.Last().Region, requests.Last().NationalityId });
        }

        [Fact]
        public void ScrollingAsksForTheNextPageAndStopsWhenTheRanksGoBackwards()
        {
            HighScoreFighter screen = OpenTile<HighScoreFighter>(0);
            LoopScrollViewManager list = screen.GetComponentInChildren<LoopScrollViewManager>();

            Rows(screen);

            // a short page is the whole list
            Choose(screen, "regionDropdown", "Europe");
            Assert.Equal(13, Rows(screen).Length);
            int asked = requests.Count;
            list.mScrollView.MoveRelative(new Vector3(0, 12 * list.mGrid.cellHeight, 0));
            list.mScrollView.Press(false);
            EngineHost.RunFrames(10);
            Assert.Equal(asked, requests.Count);

            Choose(screen, "regionDropdown", I2.Loc.ScriptLocalization.Game_Common.region_global);
            Assert.Equal(20, Rows(screen).Length);

            list.mScrollView.MoveRelative(new Vector3(0, 19 * list.mGrid.cellHeight, 0));
            list.mScrollView.Press(false);
            Assert.True(EngineHost.RunUntil(() => requests.Count(r => r.Skip == 20) == 1, 2000));
            EngineHost.RunFrames(10);
            Assert.Equal(Ranks(1, 20), list.itemDatas.Cast<HighscoreDTO>().Select(r => r.Rank));

            int sent = requests.Count;
            list.mScrollView.Press(false);
            EngineHost.RunFrames(10);
            Assert.Equal(sent, requests.Count);
        }

        [Fact]
        public void FailedRanksShowAPopupAndGoBack()
        {
            server.Handlers[CustomOperationCode.GetHighscoreRanks] = (request, state) => new Photon.OperationResponse { ReturnCode = (short)CustomErrorCode.OperationFailed };

            OpenTile<HighScoreManager>(1);
            MessagePopup popup = null;
            Assert.True(EngineHost.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<MessagePopup>()) != null, 2000));
            Assert.Equal(CustomErrorCode.OperationFailed.ToString(), popup.GetComponentsInChildren<UILabel>().First(l => l.name == "textLabel").text);

            popup.OkBtnClicked();
            Assert.IsType<HighScoreIndex>(Screens.CurrentScreen);
            Assert.Empty(requests);
        }
    }
}
