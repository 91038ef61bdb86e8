/*
 * Side drawer of in-fight options: it slides in and out with tweens, toggles sound effects, and
 * asks for confirmation before skipping to the fight result. It hides itself during the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Assets.Scripts.UI;
using Assets.Scripts.Helpers;
using Common.Operations;
using Zadzen.Logger;
using Zadzen.Extentions;

public class FightDrawerMenu : MonoBehaviour
{
    [SerializeField]
    private UILabel soundLabel;
    [SerializeField]
    private UILabel brightnessLabel;
    [SerializeField]
    private TweenPosition posTween;
    [SerializeField]
    private TweenAlpha alphaTween;
    [SerializeField]
    private TweenScale arrowFlipper;
    [SerializeField]
    private UISprite invisiCancel;

    private bool drawerOut = false;

    // Use this for initialization
    void Start ()
    {
        // A stored mute flag of 1 means muted; any other value shows "on".
        soundLabel.text = Singleton<AudioManager>.Instance.playerPrefsIsSFXMuted != 1 ? ScriptLocalization.Game_Common.on : ScriptLocalization.Game_Common.off;

        if (Singleton<TutorialManager>.Instance.isTutorial)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays all three tweens forward to open and in reverse to close. The invisible sprite is
    /// active only while the drawer is open, so a tap on it calls OnInvisiCancel and closes the
    /// drawer.
    /// </summary>
    public void OnDrawer()
    {
        if (!drawerOut)
        {
            //Tweening out!
            posTween.PlayForward();
            alphaTween.PlayForward();
            arrowFlipper.PlayForward();
            invisiCancel.gameObject.SetActive(true);
        }
        else
        {
            posTween.PlayReverse();
            alphaTween.PlayReverse();
            arrowFlipper.PlayReverse();
            invisiCancel.gameObject.SetActive(false);
        }
            drawerOut = !drawerOut;
    }
    public void OnExit()
    {
        Singleton<PopupSystem>.Instance.ShowConfirmationPopup(ScriptLocalization.Screens_Popup.fight_stopWatching, OnExitConfirm, null, false, false);
    }

    /// <summary>
    /// Skipping takes the current fight straight to its result through ResultAfterSkip.
    /// </summary>
    void OnExitConfirm()
    {
        Singleton<FightManager>.Instance.fightObject.ResultAfterSkip();
    }

    void ReturnToMainDelayed()
    {
        Singleton<FightManager>.Instance.ReturnToMain();
    }
    
    public void OnSound()
    {
        Singleton<AudioManager>.Instance.OnSFX();
        // Reads the flag again after the toggle, so the label matches the stored state.
        soundLabel.text = Singleton<AudioManager>.Instance.playerPrefsIsSFXMuted != 1 ? ScriptLocalization.Game_Common.on : ScriptLocalization.Game_Common.off;
    }

    public void OnBrightness()
    {
    }

    public void OnInvisiCancel()
    {
        OnDrawer();
    }

}
