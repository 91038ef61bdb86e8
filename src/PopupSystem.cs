/*
 * Keeps one component for each kind of popup, set in the inspector, and passes each Show call on
 * to it with the same arguments. The connection-lost popup and the loading animation have no
 * component here. They are kept only as state, a text and a flag, which other code reads through
 * ConnectionLostText and IsLoadingAnimationActive. Awake hides every popup once at start.
 */
using System;
using Common.Types;
using UnityEngine;

/// <summary>
/// The game's popups: a message with OK, a yes/no confirmation (with a cost), a blocking popup, the touch info popup,
/// the secure delete and login type popups, the "connection lost" popup and the loading animation.
/// </summary>
public class PopupSystem : Singleton<PopupSystem>
{
    [SerializeField]
    private MessagePopup messagePopup;
    [SerializeField]
    private BlockingPopup blockingPopup;
    [SerializeField]
    private TouchInfoPopup touchInfoPopup;
    [SerializeField]
    private SecureDeletePopup secureDeletePopup;
    [SerializeField]
    private SelectLoginTypePopup selectLoginTypePopup;

    /// <summary>
    /// Null while no connection loss is pending. ShowConnectionLostPopup sets it and
    /// HideConnectionLostPopup clears it.
    /// </summary>
    public string ConnectionLostText { get; private set; }

    /// <summary>
    /// ShowLoadingAnimation sets it. HideLoadingAnimation clears it, and so does HideAll unless it
    /// is called with false.
    /// </summary>
    private bool loadingAnimationActive;

    private void Awake()
    {
        // False hides the five popups but leaves the loading flag as it is.
        HideAll(false);
    }

    public void ShowMessagePopup(string text, Action onClose = null, bool highlight = false)
    {
        // The text is logged at info level before it is shown, so each message leaves a line in
        // the log.
        Zadzen.Logger.Log.i("[PopupSystem] Message - " + text);
        messagePopup.Show(text, onClose, highlight);
    }

    public void ShowConfirmationPopup(string text, Action onConfirm, Action onCancel = null, bool highlight = false, bool yesNo = false)
    {
        messagePopup.Show(text, onConfirm, onCancel, highlight, yesNo);
    }

    public void ShowConfirmationPopupWithCost(string text, Action onConfirm, Action onCancel, ItemIdCount cost, bool highlight = false)
    {
        // The single cost goes into a one-element array, the form ShowWithCost takes.
        messagePopup.ShowWithCost(text, onConfirm, onCancel, new[] { cost }, highlight);
    }

    public void ShowBlockingPopup(string text, string buttonText, Action onButton)
    {
        blockingPopup.Show(text, buttonText, onButton);
    }

    public void ShowTouchInfoPopup(Vector2 position, string text)
    {
        touchInfoPopup.Show(position, text);
    }

    public void ShowSecureDeletePopup(string text, Action onConfirm, Action onCancel, string secureWord)
    {
        secureDeletePopup.Show(text, onConfirm, onCancel, secureWord);
    }

    public void ShowSelectLoginTypePopup(Action onGameService, Action onFB, Action onStartNewGame, bool isOnlySelectMode)
    {
        selectLoginTypePopup.Show(onGameService, onFB, onStartNewGame, isOnlySelectMode);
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

    public void ShowLoadingAnimation(string text = null, Action onShown = null)
    {
        loadingAnimationActive = true;
        // onShown runs at once, inside this call, since nothing here waits for an animation.
        if (onShown != null) onShown();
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
        messagePopup.Hide();
        blockingPopup.Hide();
        touchInfoPopup.Hide();
        secureDeletePopup.Hide();
        selectLoginTypePopup.Hide();
        if (hideLoadingAnimation)
        {
            loadingAnimationActive = false;
        }
    }
}
