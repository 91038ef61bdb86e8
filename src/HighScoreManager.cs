/*
 * Shows the manager (points) highscore list. Init shows the loading animation, fetches the user's
 * top, region and local manager ranks into userRank, and calls OnResourcesLoaded only after they
 * arrive. GetData requests TopManagers rows with a start shifted by GetModifiedStartValue, and
 * forwards every row to the scroll list. GoToPrestigeMode swaps this screen for the gym screen.
 * Nationality is sent only when the region filter is National.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using CustomNetwork;
using CustomNetwork.ResponsesAndRequests;
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.CustomOperations;
using Common.Enums;
using I2.Loc;

public class HighScoreManager : HighscoreScreen 
{
    public override void Init()
    {
        Singleton<PopupSystem>.Instance.ShowLoadingAnimation(null);
        InitScroll();

        CustomNetwork.Operations.GetHighscoreRanksOp.SendRequest(
            response =>
            {
                // userRank holds the top rank in x, the region rank in y and the local rank in z.
                userRank.x = response.TopManagerRank;
                userRank.y = response.TopRegionManagerRank;
                userRank.z = response.TopLocalManagerRank;
                
                // On error, MessagePopupWithScreenBack runs instead, and this call is skipped.
                OnResourcesLoaded();
            },
            new GetHighscoreRanksRequest(),
            errorCode => OperationErrorHandler.MessagePopupWithScreenBack(errorCode));
    }

    /// <summary>
    /// Goes back from this screen first, then opens the gym highscore screen as a new bundle
    /// screen.
    /// </summary>
    public void GoToPrestigeMode()
    {
        //Close Points
        Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen();

        //Open Prestige
        HighScoreGym gym = (HighScoreGym)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(
            MMAScreen_Type.Manager_HighScore_TopGym, true, false, true, true);
    }

    public override void RefreshScreen()
    {
        NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.TopPoints);
    }
    public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        // Once gotAllTheData is set, no request is sent and receivedCallback is not invoked.
        if (gotAllTheData)
            return;

        // The shifted start is used for both the base call and the request, keeping their offsets
        // in step.
        base.GetData(GetModifiedStartValue(startPlace), count, receivedCallback);

        CustomNetwork.Operations.GetHighscoresOp.SendRequest(
            highscoresResponse =>
            {
                List<object> highscores = new List<object>();
                foreach (Common.Operations.DataTransferObjects.HighscoreDTO hDTO in highscoresResponse.GetList())
                    highscores.Add(hDTO);

                // Every returned row is forwarded as is; an empty response yields an empty list.
                receivedCallback(highscores);
            },
            new GetHighscoresRequest(
                HighscoreType.TopManagers,
                GetModifiedStartValue(startPlace),
                (byte)count,
                null,
                null,
                GetRegion(),
                GetNationality()),
            errorCode =>
            {
                // Failures are only logged, leaving the callback uncalled.
                OperationErrorHandler.OnlyWriteLogs(errorCode);
            });
    }

    protected override byte? GetNationality()
    {
        if (currentRegion == (byte)Regions.National)
        {
            //if local or friends filter are applied then the server will take care of the user nationality,
            //but on the national region filter we need to send it
            return AccountState.User.NationalityID;
        }
        return null;
    }

    /// <summary>
    /// Only Top and Local are offered, labelled with fixed English strings.
    /// </summary>
    protected override Dictionary<byte, string> GetFilterDic()
    {
        Dictionary<byte, string> filterDict = new Dictionary<byte, string>();

        filterDict.Add((byte)Filters.Top, "Top Ranks");
        filterDict.Add((byte)Filters.Local, "Your Rank");

        return filterDict;
    }
}
