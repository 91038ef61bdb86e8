/*
 * Builds the social hub menu each time it opens. It adds three tiles for community news, friends
 * and chat, each with its own notification type and bound by method name to a handler that opens
 * the matching bundle screen. When sequenced, the tiles animate in tile order.
 */
using System.Collections.Generic;
using I2.Loc;
using Zadzen.Analytics;

public class SocialIndex : GridScreen
{
	public override void Open(bool shouldAnimate)
	{
		FillMatchTypes();
		base.Open(shouldAnimate);
	}

	private void FillMatchTypes()
	{
		// Handler names are passed to EventDelegate as strings, so they must match the private
		// methods below.
		GIBigSelect first = CreateNewGridItem().GetComponent<GIBigSelect>();
		first.Init(ScriptLocalization.Screens_Titles.communityNews, new EventDelegate(this, "OnCommunityNews"), MMAScreen_Type.Social_CommunityNews, "MidSelect_CommunityNews", false, NotificationTypes.NEWS, 1f, _screenAtlas);
		GIBigSelect second = CreateNewGridItem().GetComponent<GIBigSelect>();
		second.Init(ScriptLocalization.Screens_Titles.friends, new EventDelegate(this, "OnFriends"), MMAScreen_Type.Social_Friends, "MidSelect_Friends", false, NotificationTypes.FRIENDS, 1f, _screenAtlas);
		GIBigSelect third = CreateNewGridItem().GetComponent<GIBigSelect>();
		third.Init(ScriptLocalization.Screens_Titles.chat, new EventDelegate(this, "OnChat"), MMAScreen_Type.Social_Chat, "MidSelect_Chat", false, NotificationTypes.CHAT, 1f, _screenAtlas);

		if (sequenced) {
			List<GridItem> finalList = new List<GridItem>();
			finalList.Add(first);
			finalList.Add(second);
			finalList.Add(third);
			StartCoroutine(PlaySequence(finalList));
		}
	}

	private void OnCommunityNews()
	{
		ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Social_CommunityNews);
	}

	private void OnFriends()
	{
		// Friends is the only entry that switches the current title panel to no-title mode before
		// opening its screen.
		ScreensManager.Instance.GetCurrentTitleWithCross().SetNoTitleMode();
		ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Social_Friends);
	}
	private void OnChat()
	{
		ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Social_Chat);
	}

	public override void RefreshScreen ()
	{
		base.RefreshScreen ();
		NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.social);
	}
}
