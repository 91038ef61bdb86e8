/*
 * Shows a popup with a message and an optional single button that runs a caller-supplied action.
 * The popup stays open after the button is pressed unless that action closes it.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class BlockingPopup : PopupPanel
{
    [SerializeField]
    protected UILabel textLabel;

    [SerializeField]
    protected AnimatedButton button;

    [SerializeField]
    protected UILabel buttonLabel;

    private Action OnButton;

    public void Show(string text, string buttonText, Action onButton)
    {
        OnButton = onButton;
        
        // An empty or null text leaves whatever the label showed last, so a reused popup can keep
        // an earlier message.
        if (!string.IsNullOrEmpty(text))
        {
            textLabel.text = text;
        }

        
        // The button only appears when it has a caption. Without one, the popup has no built-in
        // way to be dismissed.
        if (!string.IsNullOrEmpty(buttonText))
        {
            buttonLabel.text = buttonText;
            button.gameObject.SetActive(true);
        }
        else
        {
            button.gameObject.SetActive(false);
        }

        Show();
    }

    public void OnButtonClicked()
    {
        if (OnButton != null)
        {
            OnButton();
        }
    }

}
