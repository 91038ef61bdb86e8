/*
 * Shows a reward popup. Init plays a sound, optionally replaces the big texture and stores the
 * close callback, and InputReward fills the currency display then starts the TweenSequencer one
 * second later. CloseSuccess runs the callback, spawns a CurrencyStorm from Resources under the UI
 * root, going from this popup to the current title panel's cross button, and destroys the popup.
 */
using Common.Operations.DataTransferObjects;
using Common.Utils;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuccessPopup_Reward : MonoBehaviour
{

    [SerializeField]
    private MultiCurrencyDisplay rewardDisplay;
    [SerializeField]
    private UITexture bigTex;
    private Action OnClose;
    
    public void Init(Action _onClose = null,Texture tex = null)
    {
        Singleton<AudioManager>.Instance.UIPlayOneShot(UIOneShots.POPULARITY);
        if (tex != null){
            bigTex.mainTexture = tex;
        }
        // Unlike SuccessPopup_RT, a null argument here replaces any earlier callback.
        OnClose = _onClose;
    }

    public void InputReward(IEnumerable<CountableItemDTO> collection)
    {
        rewardDisplay.Init(collection);
        // Starts by name after one second, so renaming StartSequencer breaks this call.
        Invoke("StartSequencer",1f);
    }

    void StartSequencer()
    {
        gameObject.GetComponent<TweenSequencer>().Init();
    }

    public void CloseSuccess()
    {
        if (OnClose != null)
            OnClose();
        var currencyStorm = NGUITools.AddChild(ScreensManager.Instance.UIRoot, (GameObject)Resources.Load("GUI/CurrencyStorm")).GetComponent<CurrencyStorm>();
        // The storm is given this GameObject as its source before the Destroy call below.
        currencyStorm.Init(gameObject, ScreensManager.Instance.GetCurrentTitleWithCross().GetCrossButton());
        try    
        {
            Destroy(gameObject);
        }
        catch { }
    }
}
