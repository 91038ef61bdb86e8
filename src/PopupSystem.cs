using System;

/// <summary>
/// The game's popups: a message, the "connection lost" popup and the loading animation.
/// </summary>
public class PopupSystem : Singleton<PopupSystem>
{
    public string MessageText { get; private set; }
    public string ConnectionLostText { get; private set; }

    private Action messageClosed;
    private Action connectionLostRetry;
    private bool loadingAnimationActive;

    public void ShowMessagePopup(string text, Action onClose = null, bool closable = true)
    {
        Zadzen.Logger.Log.i("[PopupSystem] Message - " + text);
        MessageText = text;
        messageClosed = onClose;
    }

    public void ShowConnectionLostPopup(string text, Action onRetry)
    {
        Zadzen.Logger.Log.w("[PopupSystem] Connection lost - " + text);
        ConnectionLostText = text;
        connectionLostRetry = onRetry;
    }

    /// <summary>The connection-lost popup's retry button.</summary>
    public void OnConnectionLostRetryClicked()
    {
        Action retry = connectionLostRetry;
        HideConnectionLostPopup();
        if (retry != null) retry();
    }

    /// <summary>The message popup's OK button.</summary>
    public void OnMessageOkClicked()
    {
        Action closed = messageClosed;
        HideAll(false);
        if (closed != null) closed();
    }

    public void HideConnectionLostPopup()
    {
        ConnectionLostText = null;
        connectionLostRetry = null;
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
        MessageText = null;
        messageClosed = null;
        if (hideLoadingAnimation)
        {
            loadingAnimationActive = false;
        }
    }
}
