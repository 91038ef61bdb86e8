/*
 * Base for a small status badge that, about once a second, asks a subclass for a Status and then
 * shows a countdown, a ready-to-collect look or an unavailable text, or hides itself. Subclasses
 * fill the two timer fields in UpdateTimers and choose the status in UpdateStatus. Between reloads
 * the base only counts those timers down by one per tick. Init must run first so the timers are
 * loaded and the first check happens on the next frame. While flashing is set the refresh stops
 * until FlashFinished clears it.
 */
using System;
using UnityEngine;

public class StatusUpdateWidgetBase : MonoBehaviour {

    public enum Status { TRAININGLEFT, RESTINGLEFT, READYTOCOLLECT, UNAVAILABLE, HIDDEN }

    public GameObject statusObject;
    public UILabel timeLabel;

    [SerializeField]
    protected bool bigElement;
    [SerializeField]
    protected bool finishFlash;
    [SerializeField]
    protected Animator flashAnim;

    /// <summary>
    /// Seconds since the last refresh. Update runs its body once this reaches 1, so setting it to 1
    /// (in Init or UpdateReason) forces a refresh on the next frame.
    /// </summary>
    private float lastCheck;
    protected int timeTilTrainingFinished;
    protected int timeTilRestingFinished;
    public bool flashing;

    private Status currentStatus;

    protected Action activityListener;

    public void Init() {
        UpdateTimers();
        lastCheck = 1f;
    }
    public virtual void UpdateTimers()
    {
    }

    void Update()
    {
        // lastCheck is reset to 0 and then grows by deltaTime, so the body runs about once a
        // second. The counters drop by one per run, so 5 reaches 0 after five runs unless
        // UpdateTimers reloads them.
        if (lastCheck >= 1f && !flashing)
        {
            lastCheck = 0f;
            currentStatus = UpdateStatus();
            // The widget is shown before the switch, so for HIDDEN it is turned on and then off
            // again in the same frame.
            ShowWidget();
            switch (currentStatus)
            {
                case Status.TRAININGLEFT:
                    timeTilTrainingFinished --;
                    ShowTimeString(timeTilTrainingFinished);
                    break;
                case Status.RESTINGLEFT:
                    timeTilRestingFinished --;
                    ShowTimeString(timeTilRestingFinished);
                    break;
                case Status.READYTOCOLLECT:
                    ReadyToCollect();
                    break;
                case Status.HIDDEN:
                    HideWidget();
                    break;
                case Status.UNAVAILABLE:
                    ShowUnavailableString();
                    break;
                default:
                    break;
            }
        }
        lastCheck += Time.deltaTime;
    }

    public Status GetStatus()
    {
        return currentStatus;
    }

    protected virtual Status UpdateStatus()
    {
        return Status.HIDDEN;
    }

    private void HideWidget()
    {
        if (statusObject.activeInHierarchy)
        {
            statusObject.SetActive(false);
        }
    }

    private void ShowWidget()
    {
        if (!statusObject.activeSelf)
        {
            statusObject.SetActive(true);
        }
    }

    protected virtual void ShowTimeString(int time)
    {
        statusObject.SetActive(true);
        // A negative time shows the loading text instead of a countdown.
        if (time < 0)
        {
            timeLabel.text = I2.Loc.ScriptLocalization.Screens_Popup.game_loading;
        }
        else
        {
            if (bigElement)
            {
                timeLabel.text = string.Format(I2.Loc.ScriptLocalization.Game_Common.availableIn, Util.IntToTimeString(time));
            }
            else
            {
                timeLabel.text = Util.IntToTimeString(time);
            }
        }
    }

    private void ShowUnavailableString()
    {
        statusObject.SetActive(true);
        timeLabel.text = I2.Loc.ScriptLocalization.Game_Item.notAvailable;
    }

    public void AttachActivityListener(Action listener)
    {
        activityListener = listener;
    }

    protected virtual void ReadyToCollect()
    {
        statusObject.SetActive(true);
        timeLabel.text = I2.Loc.ScriptLocalization.Game_Common.readyToCollect;
        ToggleCollectableLook();
    }

    private void ToggleCollectableLook(){
        // Makes the badge slightly transparent (alpha 195 of 255) and starts the label's color
        // tween, each only when that component exists.
        if(statusObject.GetComponent<UIWidget>() != null)
            statusObject.GetComponent<UIWidget>().color = new Color32(255,255,255,195);
        if(timeLabel.GetComponent<TweenColor>() != null)
            timeLabel.GetComponent<TweenColor>().enabled = true;
    }

    protected void FinishFlash()
    {
        if(statusObject != null && statusObject.activeInHierarchy && flashAnim != null)
        {
            flashAnim.SetTrigger("flash");
            // Pauses Update until FlashFinished hides the badge and clears the flag.
            flashing = true;
        }
    }

    public void FlashFinished()
    {
        statusObject.SetActive(false);
        flashing = false;
    }

    // Shows the status again at once (after what it depends on changed).
    public void UpdateReason()
    {
        lastCheck = 1f;
    }
}
