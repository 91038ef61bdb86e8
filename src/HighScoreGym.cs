/*
 * Shows the gym (prestige) highscore list. Init shows the loading animation, fetches the user's
 * top, region and local gym ranks into userRank, and only then calls OnResourcesLoaded. GetData
 * pages TopGyms rows from the server, shifting the start by GetModifiedStartValue, and passes them
 * on unchanged. GoToPointsMode swaps this screen for the manager (points) screen.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using CustomNetwork;
using CustomNetwork.ResponsesAndRequests;
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects;
using Common.Enums;
using I2.Loc;
using Zadzen.Operations.CustomOperations;
using Zadzen.Logger;

//Script class to define the behavior of the HighScoresGyms screen
public class HighScoreGym : HighscoreScreen 
{	
    public override void Init ()
	{
        Singleton<PopupSystem>.Instance.ShowLoadingAnimation(null);
        InitScroll ();

        CustomNetwork.Operations.GetHighscoreRanksOp.SendRequest(
            response =>
            {
                // userRank holds the top rank in x, the region rank in y and the local rank in z.
                userRank.x = response.TopGymRank;
                userRank.y = response.TopRegionGymRank;
                userRank.z = response.TopLocalGymRank;

                // On error, MessagePopupWithScreenBack runs instead, and OnResourcesLoaded is not
                // reached.
                OnResourcesLoaded();
            },
            new GetHighscoreRanksRequest(),
            errorCode => OperationErrorHandler.MessagePopupWithScreenBack(errorCode));
	}

    /// <summary>
    /// Goes back from this screen first, then opens the manager highscore screen as a new bundle
    /// screen.
    /// </summary>
    public void GoToPointsMode()
    {
        //Close Prestige
        Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen();

        //Open Points
        HighScoreManager manager = (HighScoreManager)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(
            MMAScreen_Type.Manager_HighScore_TopManager, true, false, true, true);
    }

    public override void RefreshScreen ()
	{
		NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.TopPrestige);
	}

	public override void GetData (int startPlace, int count, Action<List<object>> receivedCallback)
	{
		if(gotAllTheData)
			return;

		// The same shifted start goes to the base call and to the request, so both use one offset.
		base.GetData(GetModifiedStartValue(startPlace), count, receivedCallback);
        
        CustomNetwork.Operations.GetHighscoresOp.SendRequest(
            highscoresResponse =>
            {
                List<object> highscores = new List<object> ();
                foreach (Common.Operations.DataTransferObjects.HighscoreDTO hDTO in highscoresResponse.GetList())                
                    highscores.Add (hDTO);

                // Rows are forwarded without the rank check that the fighter screen does.
                receivedCallback (highscores);
            },
            new GetHighscoresRequest(
                HighscoreType.TopGyms,
                GetModifiedStartValue(startPlace),
                (byte)count,
                null,
                null,
                GetRegion(),
                GetNationality()),
            errorCode =>
            {
                // Errors are only logged, and receivedCallback is not called.
                OperationErrorHandler.OnlyWriteLogs(errorCode);
            });
	}
    
    /// <summary>
    /// Offers only the Top and Local filters, with fixed English labels.
    /// </summary>
    protected override Dictionary<byte, string> GetFilterDic()
    {
        Dictionary<byte, string> filterDict = new Dictionary<byte, string>();

        filterDict.Add((byte)Filters.Top, "Top Ranks");
        filterDict.Add((byte)Filters.Local, "Your Rank");

        return filterDict;
    }
}
