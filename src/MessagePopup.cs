/*
 * Confirmation and notice popup with two layouts. One has Yes/No (or OK/Cancel) buttons, the other
 * a single OK button, and each button runs the action stored by the last Show call. It can also
 * show a cost display and put a tutorial highlight on the confirming button. Hide turns the
 * highlight off, and the button handlers hide the popup before running their action.
 */
using System;
using Common.Types;
using I2.Loc;
using UnityEngine;
using UnityEngine.Assertions;

public class MessagePopup : PopupPanel
{
    [SerializeField]
    protected UILabel textLabel;

    [SerializeField]
    protected GameObject yesBtn;

    [SerializeField]
    protected GameObject noBtn;

    [SerializeField]
    protected GameObject okBtn;

    [SerializeField]
    protected MultiCurrencyDisplay currencyDisplay;

    private CurrencyPrice priceObject;

    /// <summary>
    /// Only the actions for the buttons the current layout shows are set. The others keep values
    /// from earlier Show calls, but their buttons stay hidden.
    /// </summary>
    protected Action onYes, onNo, onOk;

    /// <summary>
    /// Remembers whether the Yes button was highlighted. NoBtnClicked reads it to decide whether No
    /// closes the popup.
    /// </summary>
    private bool yesButtonHighlight;

    /// <summary>
    /// Created on the first highlight request and then reused: hidden by HideHighlight and
    /// re-enabled and re-targeted on later requests.
    /// </summary>
    private TutorialHighlight theHighlight;

    public void Show(string text, Action onConfirm, Action onCancel, bool highLight =false, bool yesNo = false)
    {
        // The currency display is turned off on every plain Show. ShowWithCost turns it back on
        // only after this call.
        Show();
        if (currencyDisplay)
        {
            currencyDisplay.gameObject.SetActive(false);
        }

        textLabel.gameObject.SetActive(true);
        yesBtn.gameObject.SetActive(true);
        noBtn.gameObject.SetActive(true);
        okBtn.gameObject.SetActive(false);
        // With yesNo the buttons read Yes/No, otherwise OK/Cancel. The button actions are the same
        // either way.
        yesBtn.GetComponentInChildren<UILabel>().text = yesNo ? I2.Loc.ScriptLocalization.Screens_Popup.common_yes : I2.Loc.ScriptLocalization.Screens_Popup.common_ok;
        noBtn.GetComponentInChildren<UILabel>().text = yesNo ? I2.Loc.ScriptLocalization.Screens_Popup.common_no : I2.Loc.ScriptLocalization.Screens_Popup.common_cancel;
        textLabel.text = text;
        onYes = onConfirm;
        onNo = onCancel;

        if(highLight)
        {
            HighlightButton(yesBtn);
        }
        yesButtonHighlight = highLight;
    }

    public void ShowWithCost(string text, Action onConfirm, Action onCancel, ItemIdCount[] cost, bool highlightButton)
    {
        // The order matters: Show hides the currency display, so it has to be re-enabled and
        // filled after that call.
        Show(text, onConfirm, onCancel, highlightButton);
        currencyDisplay.gameObject.SetActive(true);
        currencyDisplay.Init(cost);
    }

    private void HighlightButton(GameObject theButton)
    {
        UIWidget widget = theButton.GetComponent<UIWidget>();

        if(theHighlight == null)
        {
            theHighlight = ScreenElementsHelper.GetWidgetHighlight(widget, 0, 0);
            // The highlight is set up with the same offsets and value whether it was just created
            // or reused, so it always tracks the button passed in.
            theHighlight.Init(widget, 0, 0, 10);
        }
        else
        {
            theHighlight.gameObject.SetActive(true);
            theHighlight.Init(widget, 0, 0, 10);
        }
    }

    private void HideHighlight()
    {
        if(theHighlight != null)
        {
            theHighlight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Single-button layout. It does not change yesButtonHighlight, which only the two-button Show
    /// sets.
    /// </summary>
    public void Show(string text, Action onConfirm, bool highLight)
    {
        Show();
        if (currencyDisplay)
        {
            currencyDisplay.gameObject.SetActive(false);
        }
        textLabel.gameObject.SetActive(true);
        yesBtn.gameObject.SetActive(false);
        noBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(true);
        textLabel.text = text;
        onOk = onConfirm;
        if(highLight)
        {
            HighlightButton(okBtn);
        }
    }

    public override void Hide()
    {
        HideHighlight();
        base.Hide();

        if(priceObject != null)
        {
            Destroy(priceObject.gameObject);
        }
    }

    public void OkBtnClicked() {
        // Hiding comes before the action, so an action that opens this popup again is not undone
        // afterwards.
        Hide();
        if (onOk != null) {
            onOk();
        }
    }

    public void YesBtnClicked() {
		Hide();
		if (onYes != null) {
			onYes ();
		}
	}

    public void NoBtnClicked() {
        // While the Yes button is highlighted, No runs its action but leaves the popup open.
        if (!yesButtonHighlight)
        {
            Hide();
        }
        if (onNo != null) {
			onNo ();
		}

	}
}
