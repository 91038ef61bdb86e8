/*
 * Fills a fighters table for a tournament screen. Init stores the select callbacks and asks the
 * server for the user's fighters unless a tutorial is running. It then runs the roster and
 * empty-state checks and anchors its widget to the parent panel. A successful reply refreshes the
 * gym's fighters before a coroutine populates the grid, and destroying the table notifies
 * ScreenElementsManager.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Common.Operations.RequestAndResponse;
using CustomNetwork.Operations;
using Zadzen.Operations.CustomOperations;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects.Tournament;

public class TournamentFighterTable : FightersTable
{
    private Action<FighterInformationElements, bool> JoinOrGoLiveAction;
    
    public void Init(List<KeyValuePair<FighterInfo, TournamentTeamDTO>> pairs, Action<FighterInformationElements, bool> fighterSelectAction, Action<FighterInformationElements, bool> fighterTickSelectAction, int lastSeen, Action _elementsLoaded = null)
    {
        elementsLoaded = _elementsLoaded;
        JoinOrGoLiveAction = fighterSelectAction;
        FighterTickSelectAction = fighterTickSelectAction;
        HideRecruitButton();
        // During a tutorial no request is sent, so the grid is not populated here.
        if (!Singleton<TutorialManager>.Instance.isTutorial)
        {
            SpawnFighters(pairs, lastSeen);
        }
        CheckFullRoster();
        CheckNoFighters();
        HideRecruitButton();
        UIPanel panel = GetComponentInParent<UIPanel>();
        // Anchoring happens only when both a parent panel and a widget on this object exist.
        if (panel != null && GetComponent<UIWidget>() != null)
        {
            GetComponent<UIWidget>().SetAnchor(panel.gameObject);
        }
    }

    private void SpawnFighters(List<KeyValuePair<FighterInfo, TournamentTeamDTO>> pairs, int _lastSeen)
    {
        // The loading animation stays up until the request succeeds or fails, and both paths hide
        // it.
        Singleton<PopupSystem>.Instance.ShowLoadingAnimation(I2.Loc.ScriptLocalization.Screens_Popup.game_loading, null);
        UserFightersOp.SendRequest(
            (UserFightersResponse response) =>
            {
                // Refreshes the gym's fighters from the reply before the grid coroutine starts.
                Singleton<GymManager>.Instance.Gym.RefreshFighters(response);
                StartCoroutine(ScreenElementsManager.PopulateTournamentFighters(fighterGrid, fighterItem, pairs, JoinOrGoLiveAction, FighterTickSelectAction, GetFighterElements, _lastSeen));
                Singleton<PopupSystem>.Instance.HideLoadingAnimation(-0.001f);
            },
            new UserFightersRequest(),
            (short errorCode) =>
            {
                Singleton<PopupSystem>.Instance.HideLoadingAnimation();
                // On failure, a popup shows the returned error code and nothing is populated.
                OperationErrorHandler.SimpleMessageShowPopup(errorCode, null, 0f);
            },
            null);
    }

    private void OnDestroy()
    {
        ScreenElementsManager.FightersDestroyed();
    }
}
