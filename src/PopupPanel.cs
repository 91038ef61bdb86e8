/*
 * Base for popups: showing activates the object and plays the notification sound, and hiding only
 * deactivates it. IsActive reads the object's own active flag.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class PopupPanel : MonoBehaviour
{
    public bool IsActive
    {
        get { return gameObject.activeSelf; }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        Singleton<AudioManager>.Instance.UIPlayOneShot(UIOneShots.NOTIFICATION);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }


}
