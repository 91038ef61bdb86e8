using UnityEngine;
using Zadzen.DataModels;

/// <summary>
/// A big tile of an index screen: its title and picture; a tap runs its action (which opens the screen type it names).
/// </summary>
public class GIBigSelect : GridItem
{
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UISprite picture;

    private EventDelegate onSelect;
    private bool disabled;

    public void Init(string title, EventDelegate onClick, MMAScreen_Type screenType, string spriteName, bool _disabled = false,
        NotificationTypes notification = NotificationTypes.NONE, float scale = 1f, UIAtlas screenAtlas = null, bool isNew = false, bool comingSoon = false)
    {
        titleLabel.text = title;
        picture.spriteName = spriteName;
        picture.transform.localScale = Vector3.one * scale;
        onSelect = onClick;
        disabled = _disabled;
        (GetComponent<NavigationScreenElement>() ?? gameObject.AddComponent<NavigationScreenElement>()).SetScreenNavigateTo(screenType);
        SetState(disabled ? State.inactive : State.normal);
    }

    public override void OnGridElementClicked()
    {
        if (!disabled && onSelect != null)
        {
            onSelect.Execute();
        }
        base.OnGridElementClicked();
    }
}
