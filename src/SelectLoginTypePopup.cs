/*
 * Login choice popup with two sub-panels: a main dialog and a login-type list holding the
 * game-service and Facebook options. In normal mode it opens on the main dialog, and the player
 * moves to the list and back with the back button. In select-only mode it opens directly on the
 * list, has no back button and shows a close button instead. The buttons just run the actions
 * given to Show.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class SelectLoginTypePopup : PopupPanel
{
    [SerializeField]
    private UIWidget mainDialogPanel;

    [SerializeField]
    private UIWidget loginTypePanel;

    [SerializeField]
    private AnimatedButton backButton;

    [SerializeField]
    private UILabel gpGCLabel;

    [SerializeField]
    private AnimatedButton closeButton;

    private Action onGameService, onFB, onStartNewGame;
    private bool isOnlySelectMode;

    public void Show(Action onGameService, Action onFB, Action onStartNewGame, bool isOnlySelectMode)
    {
        this.onGameService = onGameService;
        this.onFB = onFB;
        this.onStartNewGame = onStartNewGame;
        this.isOnlySelectMode = isOnlySelectMode;

        Show();
        // Select-only mode starts on the login-type list, and normal mode starts on the main
        // dialog.
        ShowSubPanel(!isOnlySelectMode);
        closeButton.gameObject.SetActive(isOnlySelectMode);
        gpGCLabel.text = I2.Loc.ScriptLocalization.Game_Common.GooglePlay;
    }

    private void ShowSubPanel(bool mainPanel)
    {
        mainDialogPanel.gameObject.SetActive(mainPanel);
        loginTypePanel.gameObject.SetActive(!mainPanel);
        // The back button depends only on the mode, not on which panel is showing. In normal mode
        // it is therefore also visible on the main dialog.
        backButton.gameObject.SetActive(!isOnlySelectMode);
    }

    /// <summary>
    /// Does not hide the popup. Hiding is left to the action or the caller.
    /// </summary>
    public void OnStartNewGame()
    {
        if (onStartNewGame != null)
        {
            onStartNewGame();
        }
    }

    public void OnSelectLoginType()
    {
        ShowSubPanel(false);
    }

    public void OnBackLoginType()
    {
        ShowSubPanel(true);
    }

    public void OnFb()
    {
        if (onFB != null)
        {
            onFB();
        }
    }

    public void OnGameService()
    {
        if (onGameService != null)
        {
            onGameService();
        }
    }

    public void OnClose()
    {
        // Closing is treated as choosing a new game: after hiding, it runs the same action as the
        // new-game button.
        Hide();
        if(onStartNewGame != null)
        {
            onStartNewGame();
        }
    }

   
}
