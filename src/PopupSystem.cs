using System;

/// <summary>
/// The game's popups: a message, the "connection lost" popup and the loading animation.
/// </summary>
public class PopupSystem : Singleton<PopupSystem>
{
    public string ConnectionLostText { get; private set; }

    private bool loadingAnimationActive;

    public void ShowMessagePopup(string text, Action onClose = null, bool closable = true)
    {
        Zadzen.Logger.Log.i("[PopupSystem] Message - " + text);
    }

    public void ShowConnectionLostPopup(string text, Action onRetry)
    {
        Zadzen.Logger.Log.w("[PopupSystem] Connection lost - " + text);
        ConnectionLostText = text;
    }

    public void HideConnectionLostPopup()
    {
        ConnectionLostText = null;
    }

    public void ShowLoadingAnimation()
    {
        loadingAnimationActive = true;
    }

    public void HideLoadingAnimation(float delay = 0f)
    {
        loadingAnimationActive = false;
    }

    public bool IsLoadingAnimationActive()
    {
        return loadingAnimationActive;
    }

    public void HideAll(bool hideLoadingAnimation = true)
    {
        if (hideLoadingAnimation)
        {
            loadingAnimationActive = false;
        }
    }
}
