/*
 * Header panel for screens, with four modes: title with close cross, no title, countdown with a
 * ready button, and countdown with back only. Update runs the countdown and calls the end action
 * once when it runs out. Outside timer modes, Update also maps the Escape key to back or close.
 * Tutorial code can take over the cross, the ready button and closing. A currency display is
 * created on demand and reused.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.Assertions;
using Assets.Scripts.User;
using Zadzen.Logger;

public class TitleWithCross : NavigationPanel
{
    [SerializeField]
    private UIWidget timerPanel;
    /// <summary>
    /// Read by Update and SetBackButton. Set it before calling SetBackButton.
    /// </summary>
    private CrossPanelMode currentMode;
    /// <summary>
    /// Remaining seconds. After the end action fires it is set to float.MinValue so the action does
    /// not fire again.
    /// </summary>
    private float timer;
    private Action TimeEndCallback;
    private Action<float> CountdownCallback;

    [SerializeField]
    private GameObject crossButton;

    [SerializeField]
    private UISprite TitleDivider;

    [SerializeField]
    private UISprite SemiDivider;

    [SerializeField]
    private GameObject titleModeObject;

    [SerializeField]
    private UILabel TimerLabel;

    [SerializeField]
    private GameObject TimerPanel;

    [SerializeField]
    private UISprite HeaderBackgroundSprite;

    [SerializeField]
    private GameObject backButton;

    [SerializeField]
    private Transform trainingBackButtonPos;

    [SerializeField]
    private Transform standardBackButtonPos;

    [SerializeField]
    private AnimatedButton readyButton;

    [SerializeField]
    private GameObject CurrencyPriceAnchor;

    [SerializeField]
    private GameObject DoubleCurrencyPriceAnchor;

    private CurrencyPrice CurrencyPriceItem;    
    /// <summary>
    /// Set the first time the tutorial close runs and never cleared in this class, so that action
    /// runs at most once per instance.
    /// </summary>
    private bool latch;
    private Action customOnBackAction;
    /// <summary>
    /// Chosen by SetBackButton. Escape goes back when it is true and acts like the cross when it is
    /// false.
    /// </summary>
    private bool allowBack = true;
    private string lastTitle = string.Empty;

    private bool allowReady = true;
    /// <summary>
    /// When false, Close does nothing, keeping the panel up.
    /// </summary>
    private bool allowBackAction = true;
    private bool readyForCountdown;
    [SerializeField]
    private TweenScale tutorialTweenScale;
    [SerializeField]
    private TweenScale tutorialReadyTweenScale;
    private Action onTutorialClose;
    /// <summary>
    /// Tutorial hook for the ready button. It receives the end action so it can decide when, or
    /// whether, to run it.
    /// </summary>
    private Action<Action> onClickReadyAction;
    private bool tutorialClose;
    private TutorialHighlight readyHiLite;

    public void OnCrossClose()
    {
        // Outside the tutorial, the cross runs the current screen's custom action if it has one
        // and otherwise opens the main screen.
        if(!Singleton<TutorialManager>.Instance.isTutorial)
        {
            if(Singleton<ScreensManager>.Instance.CurrentScreen == null || Singleton<ScreensManager>.Instance.CurrentScreen.customCrossButtonAction == null)
            {
                Singleton<ScreensManager>.Instance.OpenMainScreen();
            }
            else
            {
                Singleton<ScreensManager>.Instance.CurrentScreen.customCrossButtonAction();
            }
        }
        else
        {
            if (tutorialClose && !latch)
            {
                latch = true;
                onTutorialClose();
            }
        }
    }

    public GameObject GetCrossButton()
    {
        return crossButton;
    }

    public void OnBackButton()
    {
        if(customOnBackAction != null)
        {
            customOnBackAction();
            // A custom back action is used once: after it runs, the next back press goes to the
            // previous screen again.
            customOnBackAction = null;
        }
        else
        {
            Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen();
        }
    }

    override public void Open()
    {
        // Pins the panel to the top of the UI. For example, a UI height of 1920 and a header
        // height of 200 give y = 960 - 100 = 860.
        gameObject.transform.localPosition = new Vector3(0, Singleton<ScreensManager>.Instance.GetUISizes().y / 2 - HeaderBackgroundSprite.GetComponent<UIWidget>().height / 2, 0);
        GetComponent<UIPanel>().SetAnchor(Singleton<ScreensManager>.Instance.UIRoot);
        SetCloseButtonMode();
        base.Open();
    }

    public CrossPanelMode GetPanelMode()
    {
        return currentMode;
    }    

    public void InterruptTimer()
    {
        if(allowReady)
        {
            if(onClickReadyAction != null)
            {
                // With a tutorial hook set, the end action is handed to the hook instead of being
                // called here. Nothing happens while allowReady is false.
                onClickReadyAction(TimeEndCallback);
            }
            else
            {
                Log.i("[TitleWithCross] InterruptTimer.");
                if (TimeEndCallback != null)
                {
                    TimeEndCallback();
                }
            }
        }        
    }

    private void SetCloseButtonMode()
    {
        currentMode = CrossPanelMode.close;
        TimerPanel.SetActive(false);
        crossButton.SetActive(true);

        titleModeObject.SetActive(true);

        if (CurrencyPriceItem != null)
        {
            CurrencyPriceItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// SetBackButton reads currentMode and CountdownCallback, so both have to be set first. Without
    /// a countdown callback, this mode hides the back button.
    /// </summary>
    public void SetTimerActionMode(int TimerSeconds, Action timeEndCallback, Action<float> countdownCallback = null, bool allowReadyButton = true)
    {
        CountdownCallback = countdownCallback;
        // Arms the countdown action to fire once, when the time left first drops under ten
        // seconds.
        readyForCountdown = CountdownCallback != null;

        currentMode = CrossPanelMode.timerAction;
        timer = TimerSeconds;
        TimerPanel.gameObject.SetActive(true);
        // A negative duration hides the time display. A value from -1 down to just above -10 still
        // fires the end action on the next frame, while -10 or less never fires it.
        timerPanel.gameObject.SetActive(TimerSeconds >= 0);

        TimeEndCallback = timeEndCallback;

        crossButton.SetActive(false);
        SetBackButton();

        titleModeObject.SetActive(true);

        readyButton.gameObject.SetActive(allowReadyButton);

        if (CurrencyPriceItem != null)
        {
            CurrencyPriceItem.gameObject.SetActive(false);
        }
    }

    public void SetTimerBackMode(int TimerSeconds, Action timeEndCallback = null)
    {
        currentMode = CrossPanelMode.timerBack;
        timer = TimerSeconds;
        TimerPanel.gameObject.SetActive(true);
        timerPanel.gameObject.SetActive(TimerSeconds >= 0);

        TimeEndCallback = timeEndCallback;

        crossButton.SetActive(false);
        SetBackButton();

        // Unlike action mode, this mode hides the title and the ready button.
        titleModeObject.SetActive(false);

        readyButton.gameObject.SetActive(false);

        if (CurrencyPriceItem != null)
        {
            CurrencyPriceItem.gameObject.SetActive(false);
        }
    }

    public void SetCurrencyState(bool show, bool doubleRow = false)
    {
        if (show)
        {
            if (CurrencyPriceItem == null)
            {
                // No currency object is created during the tutorial, so the display stays empty
                // until it is shown again later.
                if(!Singleton<TutorialManager>.Instance.isTutorial)
                CurrencyPriceItem = ScreenElementsHelper.GetCurrencyPriceObject(AccountState.User.Gold.Count, AccountState.User.Tokens.Count,
                            doubleRow ? DoubleCurrencyPriceAnchor : CurrencyPriceAnchor, Color.white, true, 1.0f,UIWidget.Pivot.Right,
                            false, doubleRow);
            }
            else
            {
                CurrencyPriceItem.gameObject.SetActive(true);
            }
            // The currency display and the timer share the header, so showing currency hides the
            // timer.
            TimerPanel.SetActive(false);
        }
        else
        {
            if (CurrencyPriceItem != null)
            {
                CurrencyPriceItem.gameObject.SetActive(false);
            }
        }
    }

    public void AllowCross(bool allow)
    {
        crossButton.SetActive(allow);
    }

    public void SetNoTitleMode()
    {
        currentMode = CrossPanelMode.closeNoTitle;
        TimerPanel.SetActive(false);
        titleModeObject.SetActive(false);
        crossButton.SetActive(true);
        // SetBackButton runs after the mode is set, so it sees closeNoTitle.
        SetBackButton();
    }

    public void SetTitleMode(string titleText)
    {
        currentMode = CrossPanelMode.close;
        TimerPanel.SetActive(false);
        titleModeObject.SetActive(true);
        Title.text = titleText;
        crossButton.SetActive(true);
        SetBackButton();
    }


    public void OverrideBackButton(bool active)
    {
        backButton.SetActive(active);
    }

    public void SetCustomBackAction(Action action)
    {
        customOnBackAction = action;
    }

    private void SetBackButton()
    {
        MMABundleScreens bundleScreens = Singleton<ScreensManager>.Instance.PrevBundleScreens();
        // The back button is hidden when there is no previous screen, when the previous screen is
        // the main one, or in action mode without a countdown callback. In every other case it
        // moves to the standard position.
        if (bundleScreens == null || bundleScreens.CurrentScreen == null || bundleScreens.CurrentScreen.ScreenType == MMAScreen_Type.Main || (currentMode == CrossPanelMode.timerAction && CountdownCallback == null))
        {
            allowBack = false;
            backButton.SetActive(false);
        }
        else
        {
            allowBack = true;
            backButton.SetActive(true);
            backButton.transform.position = standardBackButtonPos.position;
        }
    }

    void Update()
    {
        if(Title.transform.localScale != Vector3.one)
        {
            // Eases the title back to normal size after ChangeTitle enlarges it, closing part of
            // the gap each frame at a rate of three times the frame time.
            Title.transform.localScale = Vector3.Lerp(Title.transform.localScale, Vector3.one, Time.deltaTime * 3f);
        }

        if (currentMode == CrossPanelMode.timerAction || currentMode == CrossPanelMode.timerBack)
        {
            if (timer > 0)
            {
                if (readyForCountdown && timer < 10)
                {
                    CountdownCallback(timer);
                    readyForCountdown = false;
                }
                timer -= Time.deltaTime;
                // Minutes and seconds, from the time left after this frame's decrement. For
                // example, 75.4 seconds gives 01:15.
                TimerLabel.text = string.Format("{0:00}:{1:00}", Mathf.Floor(timer / 60), Mathf.Floor(timer) % 60);
            }
            else if(timer > -10f)
            {
                if(TimeEndCallback != null)
                {
                    // The end action fires on the first frame the time reaches zero or less.
                    // Setting MinValue right after keeps it from repeating.
                    TimeEndCallback();
                }
                timer = float.MinValue;
            }
            else if(timer == -11)
            {
                TimerLabel.text =   "00";
            }
        }
        else
        {
            // Escape is ignored while a loading animation is shown.
            if (Input.GetKeyUp(KeyCode.Escape) && !Singleton<PopupSystem>.Instance.IsLoadingAnimationActive())
            {
                if (allowBack)
                {
                    OnBackButton();
                }
                else
                {
                    OnCrossClose();
                }
            }
        }
    }

    public override void ChangeTitle(string title, Color? color = null)
    {
        titleModeObject.SetActive(true);
        // The title only animates when it changes, or when the previous title was empty. Repeating
        // the same text just refreshes the back button.
        if (lastTitle != title || lastTitle == string.Empty)
        {
            if(color != null && !Singleton<TutorialManager>.Instance.isTutorial && splash != null && splash.GetComponent<TweenColor>() != null)
            {
                TweenColor tweenColor = splash.GetComponent<TweenColor>();
                tweenColor.from = color.Value;
                tweenColor.to = color.Value;
                // The splash flashes in the given colour and fades from full to zero opacity.
                tweenColor.from.a = 1;
                tweenColor.to.a = 0;
                tweenColor.ResetToBeginning();
                tweenColor.PlayForward();
            }

            Title.gameObject.SetActive(true);
            Title.text = title;
            // Each change enlarges the title by 0.1, and Update shrinks it back.
            Title.transform.localScale += new Vector3(0.1f,0.1f,0.1f);
            Title.GetComponent<TweenColor>().ResetToBeginning();
            Title.GetComponent<TweenColor>().PlayForward();
        }
        SetBackButton();
        lastTitle = title;
    }

    public void OnActivateTutorialClose(Action closeAction)
    {
        onTutorialClose = closeAction;
        tutorialClose = true;

        // The highlight is created each time this is called and is not stored by this class.
        ScreenElementsHelper.GetWidgetHighlight(crossButton.GetComponent<UIWidget>(), -40, -40);

    }
    public void AllowReadyButtonTutorial(bool _allowReady, System.Action<Action> onClickReady = null)
    {
        onClickReadyAction = onClickReady;
        allowReady = _allowReady;
        // The ready highlight is created the first time the button is allowed, and later calls
        // only show or hide it.
        if(readyHiLite != null)
        {
            if(_allowReady)
            {
                readyHiLite.gameObject.SetActive(true);
            }
            else
            {
                readyHiLite.gameObject.SetActive(false);
            }
        }
        else
        {
            if(_allowReady)
            readyHiLite = ScreenElementsHelper.GetWidgetHighlight(readyButton.GetComponent<UIWidget>(),0,0);
        }       
    }

    public void DisableBackAction()
    {
        allowBackAction = false;
    }

    public void ActivateBackAction()
    {
        allowBackAction = true;
    }

    override public void Close(bool destroy = true)
    {
        if(allowBackAction)
        base.Close(destroy);
    }
}
