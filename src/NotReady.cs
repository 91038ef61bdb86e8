/*
 * Placeholder screen that hides the current navigation panel while it is open and restores both
 * that panel and the previous screen when closed.
 */
using UnityEngine;

public class NotReady : MMAScreen
{
    public override void Open(bool shouldAnimate)
    {
        Singleton<ScreensManager>.Instance.CloseCurrentNavigationPanel(false,false);
        // The shouldAnimate argument is ignored, and the screen always opens without animation.
        base.Open(false);
    }

    public void OnClose()
    {
        Singleton<ScreensManager>.Instance.OpenCurrentNavigationPanel();
        Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen(true);
    }
}
