using UnityEngine;
using Zadzen.DataModels;

/// <summary>
/// A big tile of an index screen: its title and picture, and the count of its notification type's news (the unseen
/// quests); a tap runs its action (which opens the screen type it names).
/// </summary>
public class GIBigSelect : GridItem
{
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UISprite picture;

    [SerializeField]
    private UILabel notificationLabel;

    private NotificationTypes notificationType;

    private EventDelegate onSelect;
    private bool disabled;

    public void Init(string title, EventDelegate onClick, MMAScreen_Type screenType, string spriteName, bool _disabled = false,
        NotificationTypes notification = NotificationTypes.NONE, float scale = 1f, UIAtlas screenAtlas = null, bool isNew = false, bool comingSoon = false)
    {
        titleLabel.text = title;
        picture.spriteName = spriteName;
        // scale enlarges or shrinks the picture evenly on all axes; 1 keeps it as it is.
        picture.transform.localScale = Vector3.one * scale;
        onSelect = onClick;
        disabled = _disabled;
        notificationType = notification;
        UpdateNotification();
        NavigationScreenElement navigation = GetComponent<NavigationScreenElement>();
        (navigation != null ? navigation : gameObject.AddComponent<NavigationScreenElement>()).SetScreenNavigateTo(screenType);
        SetState(disabled ? State.inactive : State.normal);
    }

    public void UpdateNotification()
    {
        int count = Singleton<NotificationManager>.Instance.GetCount(notificationType);
        notificationLabel.text = count.ToString();
        // The badge is hidden when the count is zero.
        notificationLabel.gameObject.SetActive(count > 0);
    }

    public override void OnGridElementClicked()
    {
        // A disabled tile, or one without an action, skips the action, but the base click handling
        // still runs.
        if (!disabled && onSelect != null)
        {
            onSelect.Execute();
        }
        base.OnGridElementClicked();
    }
}
