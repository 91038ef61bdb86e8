using UnityEngine;

/// <summary>
/// The live event notification: shows the sentence of the last live event received (a feed entry); a tap on it
/// follows the entry.
/// </summary>
public class LiveEventNotifier : Singleton<LiveEventNotifier>
{
    private UILabel messageLabel;

    public ICanLENS Shown { get; private set; }

    public UILabel MessageLabel
    {
        get
        {
            if (messageLabel == null)
            {
                messageLabel = gameObject.AddComponent<UILabel>();
            }
            return messageLabel;
        }
    }

    public void Show(ICanLENS liveEvent)
    {
        Shown = liveEvent;
        MessageLabel.text = liveEvent.GetMessage();
    }

    public void OnClick()
    {
        if (Shown != null)
        {
            Shown.ClickCallback();
        }
    }
}
