/*
 * Provides a paged friend list for choosing a friendly-fight opponent. Init stores the player's
 * fighter id before base setup. GetData fetches friend relations, keeps accepted ones that carry
 * friend info, and pairs each with FriendClicked as one grid row. A friend tap fetches that
 * friend's fighters and opens FighterSelectFriendly with them and the stored player fighter id. A
 * latch drops taps while a fighters request is in flight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Interfaces;
using Common.Operations.Request;
using Zadzen.Logger;
using Zadzen.Operations.CustomOperations;
using Assets.Scripts.User;
using Common.Operations.Enums;
using Common.Models.StorageModels;
using Zadzen.Storage;
using CustomNetwork.Operations;
using I2.Loc;

public class FightFriendsSelect : InfiniteGridScreen {

    [SerializeField]
    private UITexture portrait;    
    [SerializeField]
    private GameObject noFriendsSection;

    private List<FriendFightSelectElement> AllFriendsList = new List<FriendFightSelectElement>();

    private long selectedPlayerFighterId;

    /// <summary>
    /// Set when a fighters request is sent and cleared in both its success and error callbacks, so
    /// only one request runs at a time.
    /// </summary>
    private bool friendClickLatch;

    public void Init(long selectedFighterId)
    {
        // Stored before base.Init so it is already set when a later friend tap passes it on to the
        // fighter picker.
        this.selectedPlayerFighterId = selectedFighterId;
        base.Init();
    }

    public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        // Once gotAllTheData is true, this returns without calling receivedCallback, so the grid
        // gets no further rows.
        if (gotAllTheData)
        {
            return;
        }

        base.GetData(startPlace, count, receivedCallback);

        Singleton<PopupSystem>.Instance.ShowLoadingAnimation();

        List<object> dtos = new List<object>();

        FriendsOp.SendRequest(
            (response) =>
            {

                Singleton<PopupSystem>.Instance.HideLoadingAnimation();

                foreach (FriendRelationDTO item in response.GetList())
                {
                    if (item.GetFriendInfo() != null && item.Status == Common.Enums.FriendStatusType.Accepted)
                    {
                        // Each row is a boxed KeyValuePair of the relation and the click handler,
                        // so the row element has to unpack both. For example, three relations with
                        // one still pending give two rows.
                        dtos.Add(new KeyValuePair<FriendRelationDTO, Action<long>>(item, FriendClicked));
                    }
                }

                receivedCallback(dtos);

                // The empty-state section shows only when no relation passed the filter, for
                // example when every relation is still pending.
                noFriendsSection.gameObject.SetActive(!dtos.Any());
            },
            new FriendsRequest(AccountState.User.Id),
            (errorCode) =>
            {
                Singleton<PopupSystem>.Instance.HideLoadingAnimation();

                // Passing Close as the popup's follow-up means a failed friend list load leaves
                // this screen once the message is dismissed.
                OperationErrorHandler.SimpleMessageShowPopup(
                    errorCode,
                    this.Close);
            },
            null
        );
    }

    private void FriendClicked(long userid)
    {
        if (friendClickLatch)
        {
            return;
        }

        friendClickLatch = true;

        List<FighterSimpleDTO> userFighters = null;

        FriendsFightersOp.SendRequest(
            response =>
            {
                // Cleared first, so the friend can be tapped again whether the result opens a
                // screen or only shows a message.
                friendClickLatch = false;  

                userFighters = response.GetFighters().ToList();

                if (userFighters.Count == 0)
                {
                    Singleton<PopupSystem>.Instance.ShowMessagePopup(ScriptLocalization.Screens_Popup.friends_noFighters);
                }
                else
                {

                    Dictionary<long, FighterInfo> fighterInfos = new Dictionary<long, FighterInfo>();
                    FighterSelectFriendly fighterSelect = (FighterSelectFriendly)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_FriendlyFighterSelect);

                    // Dictionary.Add throws on a repeated fighter id, so the response is expected
                    // to list each fighter once.
                    userFighters.ForEach(x => fighterInfos.Add(x.Id, new FighterInfo(x)));
                    fighterSelect.Init(fighterInfos, this.selectedPlayerFighterId);
                }
            },
            new FriendsFightersRequest(new long[] { userid }),
            (errorCode) =>
            {
                OperationErrorHandler.SimpleMessageShowPopup(errorCode);
                friendClickLatch = false;               
            }
        );
    }

    public override void RefreshScreen()
    {
        base.RefreshScreen();
        NavigationPanelHelper.ChangeCrossPanelTitle(I2.Loc.ScriptLocalization.Screens_Titles.friendlyFight, false);
    }

    public void OnAddFriends()
    {
        Log.w("Add friends pressed");
    }

    public void GoToFriends()
    {
        Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Social_Friends);
        NavigationPanelHelper.ChangeCrossPanelTitle(I2.Loc.ScriptLocalization.Screens_Titles.friends, false);
    }
}
