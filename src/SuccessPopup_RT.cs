/*
 * Shows a buy or recruit confirmation popup. Init plays a sound, sets the item texture and formats
 * the description from the action, while CloseSuccess calls the stored callback with this popup
 * and then destroys its GameObject.
 */
using I2.Loc;
using System;
using UnityEngine;

public class SuccessPopup_RT : MonoBehaviour {

    [SerializeField]
    UITexture itemTexture;
    [SerializeField]
    UILabel description;
    Action<SuccessPopup_RT> OnClose;

    public void Init(SuccessPopupActions _action, Texture _tex, string _item, Action<SuccessPopup_RT> _onClose = null)
    {
        Singleton<AudioManager>.Instance.UIPlayOneShot(UIOneShots.POPULARITY);
        itemTexture.mainTexture = _tex;
        string initialText = string.Empty;
        // Any action other than BUY or RECRUIT leaves the description empty.
        switch (_action)
        {
            case SuccessPopupActions.BUY:
                initialText = string.Format(ScriptLocalization.Game_Popup.youBought, _item);
                break;
            case SuccessPopupActions.RECRUIT:
                initialText = string.Format(ScriptLocalization.Game_Popup.youRecruited, _item);
                break;
        }
        description.text = initialText;
        // A null _onClose keeps whatever callback was stored before.
        if (_onClose != null )
            OnClose = _onClose;
    }

    public void CloseSuccess()
    {
        if (OnClose != null)
            OnClose(this);
        try
        {
            Destroy(gameObject);
        }
        catch { }
    }
}
