/*
 * Builds the manager hub menu each time the screen opens. It adds four large tiles (history, high
 * scores, staff, quests), and each tile is bound by method name to a handler that opens another
 * bundle screen. When sequenced, it plays their entrance animation in order before base.Open shows
 * the screen.
 */
using System.Collections.Generic;
using I2.Loc;
using Zadzen.Analytics;

public class ManagerIndex : GridScreen
{
	public override void Open(bool shouldAnimate)
	{
		FillMatchTypes();
		base.Open(shouldAnimate);
	}

	private void FillMatchTypes()
	{
		// EventDelegate finds handlers by their name string, so renaming OnFightSchedule or the
		// other handlers unbinds the tile.
		GIBigSelect first = CreateNewGridItem().GetComponent<GIBigSelect>();
		first.Init(ScriptLocalization.Screens_Titles.history, new EventDelegate(this, "OnFightSchedule"), MMAScreen_Type.NotReady, "BigSelect_Schedule", false, NotificationTypes.NONE, 1.13f, _screenAtlas);
		GIBigSelect second =  CreateNewGridItem().GetComponent<GIBigSelect>();
		second.Init(ScriptLocalization.Screens_Titles.highScore, new EventDelegate(this, "OnHighScore"), MMAScreen_Type.Manager_HighScore_Index, "BigSelect_HighScore", false, NotificationTypes.NONE, 0.846f, _screenAtlas);
		GIBigSelect third = CreateNewGridItem().GetComponent<GIBigSelect>();
		third.Init(ScriptLocalization.Screens_Titles.staffOverview, new EventDelegate(this, "OnStaff"), MMAScreen_Type.Shop_TrainerCategories, "BigSelect_FightCoach", false, NotificationTypes.NONE, 0.74f, _screenAtlas);
		GIBigSelect fourth = CreateNewGridItem().GetComponent<GIBigSelect>();
		fourth.Init(ScriptLocalization.Screens_Titles.quest, new EventDelegate(this, "OnAchievements"), MMAScreen_Type.Manager_Achievements, "BigSelect_Achievments", false, NotificationTypes.ACHIEVEMENTS, 0.81f, _screenAtlas);

		// The order of this list sets the order in which the tiles animate.
		if (sequenced) {
			List<GridItem> finalList = new List<GridItem>();
			finalList.Add(first);
			finalList.Add(second);
			finalList.Add(third);
			finalList.Add(fourth);
			StartCoroutine(PlaySequence(finalList));
		}
	}

	public void OnFightSchedule()
	{
		// The opened screen is cast to its known type and initialised at once; the cast throws if
		// the bundle returns a different screen type.
		AllFightersHistory allFightersHistory = (AllFightersHistory)ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.AllHistory);
		allFightersHistory.Init();
	}

	private void OnHighScore()
	{
		ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Manager_HighScore_Index);
	}

	private void OnStaff()
	{
		ShopTrainers trainers = (ShopTrainers)ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Shop_Trainers);
		trainers.InitOverview();
	}

	private void OnAchievements()
	{
		ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Manager_Achievements);
	}

	private void OnEmpty2()
	{
		NavigationBundlesHelper.OpenNotReadyScreen();
	}

	public override void RefreshScreen ()
	{
		base.RefreshScreen ();
		// Sets the cross panel title to the manager heading after the base refresh has run.
		NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.manager);
	}
}
