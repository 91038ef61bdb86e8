using UnityEngine;

/*
 *The screen where you choose which highscore to open
 */

using I2.Loc;

/// <summary>
/// Entry screen listing one button per highscore table.
/// </summary>
public class HighScoreIndex : GridScreen 
{
	public override void Open (bool shouldAnimate)
	{
		// Items are created before base.Open so they exist when the screen opens.
		FillHighScoreTables ();								//fill all of the highscore tables

		base.Open (shouldAnimate);
		return;
	}

	/*
	 * Create all the selection buttons
	 */
	private void FillHighScoreTables ()
	{
        GIBigSelect topFighter = CreateNewGridItem().GetComponent<GIBigSelect>();
		// The handler is bound by method name, so renaming OnTopFighter or OnTopManager silently
		// breaks the button.
		topFighter.Init (ScriptLocalization.Screens_Highscore.topFighter, new EventDelegate (this, "OnTopFighter"),
			MMAScreen_Type.Manager_HighScore_TopFighter, "BigSelect_TopFighter", screenAtlas: _screenAtlas);

        GIBigSelect topManager = CreateNewGridItem().GetComponent<GIBigSelect>();
        topManager.Init(ScriptLocalization.Screens_Highscore.topManager, new EventDelegate(this, "OnTopManager"),
            MMAScreen_Type.Manager_HighScore_TopManager, "BigSelect_TopManager", screenAtlas: _screenAtlas);
	}

    /// <summary>
    /// Open the navigation panel and go to highscore fighter
    /// </summary>
    private void OnTopFighter ()
	{
		// The cross-titled panel opens before the screen, and RefreshScreen then sets its title.
		Singleton<ScreensManager>.Instance.OpenNewNavigationPanel (MMANavigationPanel_Type.TitleWithCross);
		Singleton<ScreensManager>.Instance.OpenNewBundleScreen (MMAScreen_Type.Manager_HighScore_TopFighter, true, false, true, true);
	}

    /// <summary>
    /// Open the navigation panel and go to highscore manager
    /// </summary>
    private void OnTopManager ()
	{
		Singleton<ScreensManager>.Instance.OpenNewNavigationPanel (MMANavigationPanel_Type.TitleWithCross);
		Singleton<ScreensManager>.Instance.OpenNewBundleScreen (MMAScreen_Type.Manager_HighScore_TopManager, true, false, true, true);
	}

	public override void RefreshScreen ()
	{
		NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.highScore);
	}
}
