/*
 * Confirmation popup that only runs its confirm action when the player types a given keyword. The
 * comparison ignores letter case. The popup hides before the check; a mismatch shows an error
 * message instead, and the typed text is cleared on both paths.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class SecureDeletePopup : PopupPanel
{

    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private GameObject yesBtn;

    [SerializeField]
    private GameObject noBtn;

    [SerializeField]
    private GameObject okBtn;

    [SerializeField]
    private UILabel secureLabel;

    [SerializeField]
    private UIInput input;

    private string secureString;

    private Action onYes, onNo;

    public void Show(string text, Action onConfirm, Action onCancel, string _secureString)
    {
        Show();

        secureString = _secureString;
        // The keyword is shown to the player through a localized format string, so the player
        // knows what to type.
        secureLabel.text = string.Format(I2.Loc.ScriptLocalization.Screens_Popup.secureWord, secureString);
        textLabel.gameObject.SetActive(true);

        yesBtn.gameObject.SetActive(true);
        noBtn.gameObject.SetActive(true);
        okBtn.gameObject.SetActive(false);

        textLabel.text = text;
        onYes = onConfirm;
        onNo = onCancel;

    }

    public void OkBtnClicked()
    {
        Hide();
    }

    public void YesBtnClicked()
    {
        Hide();
        // Both sides are lowercased before comparing. For example, "Delete" typed against the
        // keyword "DELETE" matches.
        input.value = input.value.ToLower();
        // This overwrites the stored keyword with its lowercase form. That is harmless, because
        // the next Show replaces it.
        secureString = secureString.ToLower();
        if (input.value.Equals(secureString))
        {
            input.label.text = string.Empty;
            input.value = string.Empty;
            input.GetComponent<UILabel>().text = string.Empty;
            if (onYes != null)
            {
                onYes();
            }
        }
        else
        {
            // On a mismatch the cancel action is not run. The player only sees the error message.
            Singleton<PopupSystem>.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Screens_Popup.game_noMatchKeyphrase, null, false);
        }

        // Clearing here covers the mismatch path as well, so a wrong entry is not left in the
        // field for the next time the popup opens.
        input.value = string.Empty;
        input.GetComponent<UILabel>().text = string.Empty;
    }

    public void NoBtnClicked()
    {
        Hide();
        if (onNo != null)
        {
            onNo();
        }

    }
}
