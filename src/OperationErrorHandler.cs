using System;
using Common.Operations;

/// <summary>
/// What the game does with an operation's error code: writes it to the log, or also shows it to the player
/// (and goes back from the screen when the popup is closed).
/// </summary>
public static class OperationErrorHandler
{
    public static string GetErrorMessage(short errorCode)
    {
        return Enum.IsDefined(typeof(CustomErrorCode), (int)errorCode) ? ((CustomErrorCode)errorCode).ToString() : "Error " + errorCode;
    }

    public static void OnlyWriteLogs(short errorCode)
    {
        Zadzen.Logger.Log.e("[OperationErrorHandler] " + GetErrorMessage(errorCode) + " (" + errorCode + ")");
    }

    public static void SimpleMessageShowPopup(short errorCode, Action onClose = null, float delay = 0f)
    {
        OnlyWriteLogs(errorCode);
        Singleton<PopupSystem>.Instance.ShowMessagePopup(GetErrorMessage(errorCode), onClose);
    }

    // The screen goes back: what it was loading is given up.
    public static void MessagePopupWithScreenBack(short errorCode)
    {
        Singleton<PopupSystem>.Instance.HideLoadingAnimation();
        SimpleMessageShowPopup(errorCode, () => Singleton<ScreensManager>.Instance.CurrentScreen.OnBack());
    }
}
