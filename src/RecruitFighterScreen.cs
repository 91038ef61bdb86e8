/*
 * Screen that lists fighters who are not yet recruited and recruits one after confirmation. If the
 * gym's fighter list is empty, it is fetched from the server before the grid is filled. A
 * confirmed recruit sends a request for the stored fighter, refreshes the gym from the response
 * and shows a success message. Closing that message triggers a gym data update.
 */
using System.Linq;
using UnityEngine;
using Common.API.Responses;
using Common.Error_Handling;
using Common.API.Requests;
using Common.Operations.DataTransferObjects;
using Assets.Scripts.User;
using I2.Loc;
using CustomNetwork;
using Zadzen.Logger;

public class RecruitFighterScreen : MMAScreen
{
    [SerializeField]
    private UIGrid fightersGrid;

    [SerializeField]
    private GameObject fighterItem;

    /// <summary>
    /// Set when a fighter is tapped and read by the confirm, request and success steps. Selecting
    /// another fighter before confirming replaces it.
    /// </summary>
    private Assets.Scripts.User.FighterInfo fighter;

    public override void Init()
    {
        UpdateView();
    }

    protected void UpdateView()
    {
        // An empty list is treated as not loaded yet, so the grid is only filled inside the server
        // response callback.
        if (Singleton<GymManager>.Instance.Gym.AllFighters.Count == 0)
        {
            CustomNetwork.Operations.UserFightersOp.SendRequest((response) =>
            {
                Log.i("[RecruitFighterScreen] UpdateView succeded");
                Singleton<GymManager>.Instance.Gym.RefreshFighters(response);
                // Only entries whose IsRecruited flag is false are passed in, keeping their
                // original keys. With fighters A (recruited) and B (not), only B is listed.
                StartCoroutine(ScreenElementsManager.PopulateFighters(fightersGrid, fighterItem, Singleton<GymManager>.Instance.Gym.AllFighters.Where(f => !f.Value.IsRecruited).ToDictionary(f => f.Key, f => f.Value), RecruitFighter, null, null));

            }, new Common.Operations.RequestAndResponse.UserFightersRequest(), (errorCode)=> { OperationErrorHandler.SimpleMessageShowPopup(errorCode); }, null);
        }
        else
        {
            StartCoroutine(ScreenElementsManager.PopulateFighters(fightersGrid, fighterItem, Singleton<GymManager>.Instance.Gym.AllFighters.Where(f => !f.Value.IsRecruited).ToDictionary(f => f.Key, f => f.Value), RecruitFighter, null, null));
        }
    }

    public void RecruitFighter(FighterInformationElements selectedFighter)
    {
        fighter = selectedFighter.FighterBase;
        Singleton<PopupSystem>.Instance.ShowConfirmationPopup(string.Format(ScriptLocalization.Screens_Popup.fighter_recruitConfirm, Common.Operations.DataTransferObjects.FighterSimpleDTOExt.FighterInfo(fighter.fighterSimpleDTO).FirstName), OnRecruitConfirmed);
    }

    private void OnRecruitConfirmed()
    {
        // The loading animation is hidden on both the success and the error path before any
        // message is shown.
        Singleton<PopupSystem>.Instance.ShowLoadingAnimation();
        CustomNetwork.Operations.FighterRecruitOp.SendRequest(response =>
        {
            Singleton<PopupSystem>.Instance.HideLoadingAnimation();
            Singleton<GymManager>.Instance.Gym.RefreshFighters(response);
            OnRecruitComplete(null);
        }, new Common.Operations.RequestAndResponse.FighterRecruitRequest(fighter.ID), errorCode =>
        {
            Singleton<PopupSystem>.Instance.HideLoadingAnimation();
            OnRecruitError(errorCode.ToString(), OperationErrorHandler.GetErrorMessage(errorCode));
        });
    }

    private void OnRecruitComplete(LitJson.JsonData data)
    {
        // The name in the success message comes from the same stored fighter that was sent to the
        // server.
        Singleton<PopupSystem>.Instance.ShowMessagePopup(string.Format(ScriptLocalization.Screens_Popup.fighters_recruitSucceed, Common.Operations.DataTransferObjects.FighterSimpleDTOExt.FighterInfo(fighter.fighterSimpleDTO).FirstName), RecruitCompletePopupClosed, false);
    }

    private void RecruitCompletePopupClosed()
    {
        // Runs only after the player dismisses the success popup, not when the request completes.
        Singleton<GymManager>.Instance.UpdateData();
    }

    private void OnRecruitError(string error, string message)
    {
        Singleton<PopupSystem>.Instance.ShowMessagePopup(message, null, false);
    }

    protected override void OnDestroy()
    {
        // Notifies the shared element manager that this screen's fighter items are gone before the
        // base teardown runs.
        ScreenElementsManager.FightersDestroyed();
        base.OnDestroy();
    }
}
