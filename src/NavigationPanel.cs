using UnityEngine;

/// <summary>
/// The panel above the screens (the title bar); ScreensManager opens one by its type.
/// </summary>
public class NavigationPanel : MonoBehaviour
{
    [SerializeField]
    protected UILabel Title;

    [SerializeField]
    protected UISprite splash;

    public TweenPosition ShowAnimationTweener { get; set; }
    public TweenPosition HideAnimationTweener { get; set; }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close(bool destroy = true)
    {
        if (destroy)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void ChangeTitle(string title, Color? color = null)
    {
        Title.text = title;
    }
}

public enum MMANavigationPanel_Type
{
    TitleWithCross
}

public enum CrossPanelMode
{
    close,
    closeNoTitle,
    timerAction,
    timerBack
}

public static class NavigationPanelHelper
{
    // The title of the current title bar, with the player's currency shown or not.
    public static void ChangeCrossPanelTitle(string title, bool showCurrency = false, Color? color = null)
    {
        TitleWithCross titleWithCross = Singleton<ScreensManager>.Instance.GetCurrentTitleWithCross();
        if (titleWithCross == null)
        {
            return;
        }
        titleWithCross.ChangeTitle(title, color);
        titleWithCross.SetCurrencyState(showCurrency);
    }
}
