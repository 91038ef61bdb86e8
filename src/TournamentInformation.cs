/*
 * Shows the details of a chosen tournament tier for a set of fighters and sends the request to
 * join it. InitCustom stores the fighters and tier, loads the belt art for that tier and fills the
 * labels and currency displays. EnterPressed checks RequirementsMet and sends a join request built
 * from the fighters' IDs. On success it shows a popup, then steps back twice and opens the
 * tournament tree with the returned tournament.
 */
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.User;
using Common.Enums;
using Common.Types;
using Common.Models.JsonModels;
using Common.Models.TemplateModels;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse.Tournaments;
using Zadzen.Operations.CustomOperations;
using I2.Loc;

public class TournamentInformation : MMAScreen {

    [SerializeField]
    UITexture bigBeltTexture;

    [Header("Title")]//***************************
    [SerializeField]
    UISprite titleBeltSprite;
    [SerializeField]
    UILabel titleLabel;

    [Header("Join Fee")]//***************************
    [SerializeField]
    MultiCurrencyDisplay feeDisplay;

    [Header("Requirements")]//***************************
    [SerializeField]
    UISprite levelSprite;
    [SerializeField]
    UILabel prestigeRequirement;

    [Header("Weightclass")]//***************************
    [SerializeField]
    UILabel weightclassLabel;

    [Header("Size")]//***************************
    [SerializeField]
    UILabel sizeLabel;

    [Header("Prize Pool")]//***************************
    [SerializeField]
    MultiCurrencyDisplay prizePoolDisplay;
    [Header("Winner gets")]
    [SerializeField]
    MultiCurrencyDisplay winnerGetsDisplay;

    /// <summary>
    /// Set by InitCustom and needed by EnterPressed and RequirementsMet.
    /// </summary>
    List<FighterInfo> signedUpFighters;
    TournamentTierType ttype;

    public void InitCustom(List<FighterInfo> _fighters, TournamentTierType _type)
    {
        signedUpFighters = _fighters;
        ttype = _type;

        // Art names are the tier's enum value plus one; for example, value 0 loads "belt1" and
        // "belt1_small".
        bigBeltTexture.mainTexture = Resources.Load(string.Format("belt{0}", (int)ttype + 1)) as Texture;

        titleBeltSprite.spriteName = string.Format("belt{0}_small", (int)ttype + 1);
        titleLabel.text = Util.GetTournamentNameString(ttype);

        // Fee, prize pool and winner displays all start from empty item lists.
        feeDisplay.Init(new List<CountableItemDTO>());
        levelSprite.spriteName = "save_numbers_" + 4;
        prestigeRequirement.text = "100.000";
        weightclassLabel.text = "Any";
        sizeLabel.text = "32";
        prizePoolDisplay.Init(new List<CountableItemDTO>());
        winnerGetsDisplay.Init(new List<CountableItemDTO>());
    }

    public void EnterPressed()
    {
        if (RequirementsMet())
        {
            List<long> fighterIDs = new List<long>();
            foreach (FighterInfo finfo in signedUpFighters)
            {
                fighterIDs.Add(finfo.fighterSimpleDTO.Id);
            }

            //Request 
            Common.Operations.RequestAndResponse.Tournaments.JoinTournamentRequest request =
                new Common.Operations.RequestAndResponse.Tournaments.JoinTournamentRequest(fighterIDs, Common.Enums.FightType.CompetitiveFighterVsFighter, ttype);

            // On success, the confirmation popup must be dismissed before navigation goes back
            // twice and the tree view opens with the tournament from the response.
            CustomNetwork.Operations.JoinTournamentOp.SendRequest(response =>
            {
                Singleton<PopupSystem>.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Screens_Tournament.Tournament_Joined, () =>
                {
                    OnBack();
                    OnBack();

                    TournamentTreeView treeview = (TournamentTreeView)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_TreeView, true, true, true, true);
                    treeview.Init(response.GetTournament(), false, 0);
                }, false);
            }, 
                request,
                (short returnCode) =>
            {
                // Any failure code is handed to the shared error handler to show a popup.
                OperationErrorHandler.SimpleMessageShowPopup(returnCode);
            });
        }
        else
        {
            Singleton<PopupSystem>.Instance.ShowMessagePopup("Requirements not met for the selected tournament.", null, false);
        }
    }

    bool RequirementsMet()
    {
        // Every fighter must be at least level 5; an empty list passes this check.
        foreach (FighterInfo f in signedUpFighters)
        {
            if(f.Level < 5)
                return false;
        }

        // Also requires that the user can buy the item count 1002 × 5000.
        if (!AccountState.User.CanBuy(new Common.Types.ItemIdCount(1002, 5000)))
            return false;

        return true;
    }
}
