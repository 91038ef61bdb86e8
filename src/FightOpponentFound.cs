/*
 * Shows the opponent found for a quick fight. Init stores the player's fighter and the opponent
 * type, then starts a search that closes this screen, closes the navigation panel and shows a
 * loading message. OnFindOpponent reopens the screen only after the opponent's additional data has
 * loaded. Friendly searches pick a random fighter from the friends' fighters, while restricted and
 * open weight searches ask the server with a weight mode. NextOpponent repeats the search through
 * the Next requests when gold covers the price. Fight hands both fighters to the pre-fight
 * screens, or in the tutorial runs a stored callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.User;
using Common.Models.StorageModels;
using Common.Operations.DataTransferObjects;
using Common.Operations.Enums;
using Common.Operations.Request;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Interfaces;
using CustomNetwork.Operations;
using CustomNetwork.Operations.FriendOperations;
using Zadzen.Logger;
using Zadzen.Operations.CustomOperations;
using Zadzen.Storage;
using I2.Loc;
using Common.Enums;

public class FightOpponentFound : MMAScreen
{
    [SerializeField]
    protected FighterInfoTable FighterTablePrefab;
    [SerializeField]
    private UILabel costLabel;
    [SerializeField]
    private GameObject nextOpponentSection;
    [SerializeField]
    private GameObject currencyPriceAnchor;

    protected FighterInfoTable FighterTable;
    private FighterInfo fighter;
    private FightOpponentType fightOpponentType;
    private FighterInfo opponent;
    private CurrencyPrice _currencyPriceItem;
    private Action onOpenFightScreen;
    private Action clickNextOpponent;

    /// <summary>
    /// Creates the currency widget on first use. OnEnable may reach this before Init, and Init
    /// skips creating it when it already exists.
    /// </summary>
    private CurrencyPrice CurrencyPriceItem
    {
        get
        {
            if (_currencyPriceItem == null)
            {
                _currencyPriceItem = ScreenElementsHelper.GetCurrencyPriceObject(
                    AccountState.User.Gold.Count,
                    AccountState.User.Tokens.Count,
                    currencyPriceAnchor,
                    Color.white,
                    true);
            }

            return _currencyPriceItem;
        }
    }

    public void Init(FighterInfo fighter, FightOpponentType fightOpponentType)
    {
        this.fighter = fighter;
        this.fightOpponentType = fightOpponentType;
        // The search begins before the fighter table and price label are built. OnResourcesLoaded
        // fills FighterTable, so the table must exist by the time the opponent's resources have
        // loaded.
        LookForOpponent();

        if (_currencyPriceItem == null)
        {
            _currencyPriceItem = ScreenElementsHelper.GetCurrencyPriceObject(
               AccountState.User.Gold.Count,
               AccountState.User.Tokens.Count,
               currencyPriceAnchor,
               Color.white,
               true);
        }

        FighterTable = Instantiate(FighterTablePrefab.gameObject).GetComponent<FighterInfoTable>();
        FighterTable.transform.SetParent(transform, false);
        // The scale is reset to 1 after parenting, so the table is not scaled by the parent
        // transform.
        FighterTable.transform.localScale = new Vector3(1, 1, 1);

        // The next-opponent button appears only when the gym's highest tier is above 1. The label
        // shows the first entry of NextOpponentPrice, the same entry NextOpponent checks.
        if (Singleton<GymManager>.Instance.Gym.HighestGymTier > 1)
        {
            costLabel.text = Storage.GetGrid<Common.Models.StorageModels.GridStorageItems.QuickFightGSI>().NextOpponentPrice[0].Count.ToString();
            nextOpponentSection.SetActive(true);
        }
        else
        {
            nextOpponentSection.SetActive(false);
        }

        base.Init();
    }

    private void UpdateCurrencyPrice()
    {
        CurrencyPriceItem.UpdateValues(
            AccountState.User.Gold.Count,
            AccountState.User.Tokens.Count);
    }

    public void Fight()
    {
        // In the tutorial the pre-fight screens are skipped. Only the callback set by
        // TutorialActivate runs, and nothing happens if it was never set.
        if (Singleton<TutorialManager>.Instance.isTutorial)
        {
            if (onOpenFightScreen != null)
            {
                onOpenFightScreen();
            }
        }
        else
        {
            NavigationBundlesHelper.OpenPreFightInfoBundleScreens(fighter, opponent, FightType.QuickFight, fightOpponentType);
            Singleton<AudioManager>.Instance.UIPlayOneShot(UIOneShots.COMMIT);                   
        }       
    }

    public void NextOpponent()
    {
        if (!Singleton<TutorialManager>.Instance.isTutorial)
        {
            // Only gold is compared, using the first price entry. For example, with a price of 50,
            // a gold count of 49 shows the no-cash popup and 50 starts the search. In the tutorial
            // the button does nothing.
            if (AccountState.User.Gold.Count >= Storage.GetGrid<Common.Models.StorageModels.GridStorageItems.QuickFightGSI>().NextOpponentPrice[0].Count)
            {
                LookForNextOpponent();
            }
            else
            {
                Singleton<PopupSystem>.Instance.ShowMessagePopup(ScriptLocalization.Screens_Popup.fight_changeOpponentNoCash);
            }
        }
    }
    
    /// <summary>
    /// Undoes BeforeSendFindOpponent by reopening the navigation panel that was closed for the
    /// search and hiding the loading animation.
    /// </summary>
    private void HideLoadingPopup()
    {
        Singleton<ScreensManager>.Instance.OpenCurrentNavigationPanel();
        Singleton<PopupSystem>.Instance.HideLoadingAnimation(0.2f);

        if (Singleton<ScreensManager>.Instance.CurrentNavigationPanel != null)
        {
            Singleton<ScreensManager>.Instance.CurrentNavigationPanel.Open();
        }
    }

    private void LookForOpponent()
    {
        BeforeSendFindOpponent();

        switch (fightOpponentType)
        {
            case FightOpponentType.friendly:

                FriendsFightersOp.SendRequest(
                    response =>
                    {
                        // An empty or missing list goes on as a null opponent, which
                        // OnFindOpponent turns into the invite-friends prompt.
                        if (response.Fighters == null || response.Fighters.Count == 0)
                        {
                            Log.e("[FightOpponentFound] Reponse fighters list is null or empty");
                            this.OnFindOpponent(null);
                        }
                        else
                        {
                            // UnityEngine.Random.Range with int arguments excludes the upper
                            // bound. With 3 fighters it returns 0, 1 or 2, so the index is always
                            // in range.
                            int key = UnityEngine.Random.Range(0, response.Fighters.Count);
                            this.OnFindOpponent(response.GetFightOpponent(key));
                        }
                    },
                    new FriendsFightersRequest(null),
                    (errorCode) =>
                    {
                        OperationErrorHandler.SimpleMessageShowPopup(
                            errorCode,
                            () => OnFindOpponent(null));
                    });
                break;

            case FightOpponentType.restrictedWeight:

                GetFighterOpponentOp.SendRequest(
                    response => OnFindOpponent(response.GetFightOpponent()),
                    new GetFighterOpponentRequest((byte)FightMode.Quick, this.fighter.ID, (byte)WeightMode.Restricted),
                    code => OnFail(code, LookForOpponent));
                break;

            case FightOpponentType.openWeight:
                GetFighterOpponentOp.SendRequest(
                    response => OnFindOpponent(response.GetFightOpponent()),
                    new GetFighterOpponentRequest((byte)FightMode.Quick, this.fighter.ID, (byte)WeightMode.Overweight),
                    code => OnFail(code, LookForOpponent));
                break;
        }
    }

    private void LookForNextOpponent()
    {
        BeforeSendFindOpponent();

        switch (fightOpponentType)
        {
            case FightOpponentType.friendly:

                FriendsFightersOp.SendRequest(
                    response => OnFindOpponent(response.GetFightOpponent(UnityEngine.Random.Range(0, response.Fighters.Count))),
                    new FriendsFightersRequest(null),
                    (errorCode) =>
                    {
                        OperationErrorHandler.SimpleMessageShowPopup(
                            errorCode,
                            () => OnFindOpponent(null));
                    });
                break;

            case FightOpponentType.restrictedWeight:
                // Re-rolls use the Next requests, and a retry after a failure calls
                // LookForNextOpponent rather than the first search.
                NextFighterOpponentOp.SendRequest(
                    response => OnFindOpponent(response.GetFightOpponent()),
                    new NextFighterOpponentRequest((byte)FightMode.Quick, this.fighter.ID, (byte)WeightMode.Restricted),
                    code => OnFail(code, LookForNextOpponent));
                break;

            case FightOpponentType.openWeight:
                NextFighterOpponentOp.SendRequest(
                    response => OnFindOpponent(response.GetFightOpponent()),
                    new NextFighterOpponentRequest((byte)FightMode.Quick, this.fighter.ID, (byte)WeightMode.Overweight),
                    code => OnFail(code, LookForNextOpponent));
                break;
        }
    }

    /// <summary>
    /// Every search hides this screen first. The success path in OnFindOpponent is what opens it
    /// again.
    /// </summary>
    private void BeforeSendFindOpponent()
    {
        Close();
        Singleton<ScreensManager>.Instance.CloseCurrentNavigationPanel(false, false);
        Singleton<PopupSystem>.Instance.ShowLoadingAnimation(ScriptLocalization.Screens_Popup.fight_lookingForOpponents);
    }

    /// <summary>
    /// The confirm button runs retry. The other button cancels the search and returns to the
    /// previous screen.
    /// </summary>
    private void OnFail(short code, Action retry)
    {
        Singleton<PopupSystem>.Instance.ShowConfirmationPopup(
                OperationErrorHandler.GetErrorMessage(code),
                retry,
                this.CancelLookingForOpponent);
    }

    private void OnFindOpponent(FighterSimpleDTO fightOpponent)
    {
        if (fightOpponent != null)
        {
            // The opponent is stored before the additional data load. RequestResources reads it
            // later to preload the portrait, and OnResourcesLoaded reads it to fill the table.
            this.opponent = new FighterInfo(fightOpponent);

            Singleton<GymManager>.Instance.Gym.LoadSingleAdditionalDTO(opponent, 
                () =>
                {
                    Log.i("[FightOpponentFound] FighterAdditionalOp succeded");

                    Singleton<PopupSystem>.Instance.HideLoadingAnimation(0.2f);
                    // Queues this screen with the icon manager. RequestResources and
                    // OnResourcesLoaded below are this screen's side of that request.
                    Singleton<IconManager>.Instance.QueueRequest(this);
                    Singleton<GymManager>.Instance.Gym.RefreshFightersOpponent(this.opponent);

                    this.Open();
                },
                (errorCode) =>
                {                    
                    // On failure the screen stays closed and only the error popup is shown.
                    OperationErrorHandler.MessagePopupWithScreenBack(errorCode);
                });
        }
        else
        {
            // A null opponent prompts the player to invite friends. Confirming goes to the friends
            // screen, and declining cancels the search.
            Singleton<PopupSystem>.Instance.ShowConfirmationPopup(
                ScriptLocalization.Screens_Popup.friends_FBInviteSuggest,
                CloseAndGoToFriends,
                CancelLookingForOpponent);
        }
    }

    public override void RequestResources()
    {
        Singleton<IconManager>.Instance.PreloadFightersFromList(new Dictionary<long, FighterInfo> { { this.opponent.ID, this.opponent } });
    }

    public override void OnResourcesLoaded()
    {
        base.OnResourcesLoaded();
        FighterTable.FillData(opponent);
    }

    public void CancelLookingForOpponent()
    {
        // In the tutorial, cancelling does nothing, so the screen cannot be left from the
        // search-failure popups.
        if (Singleton<TutorialManager>.Instance.isTutorial)
        {
            return;
        }

        StopAllCoroutines();
        // The previous screen is opened first, then HideLoadingPopup restores the navigation panel
        // and clears the loading animation.
        Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen(true);
        HideLoadingPopup();
    }

    private void CloseAndGoToFriends()
    {
        StopAllCoroutines();
        Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Social_Friends, true, true);

        // The friends screen gets its own cross-titled navigation panel with the friends title,
        // and OverrideBackButton is called with false.
        TitleWithCross nav = (TitleWithCross)Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross, true);
        nav.SetTitleMode(ScriptLocalization.Screens_Titles.friends);
        nav.OverrideBackButton(false);
        
    }

    /// <summary>
    /// The values are refreshed before subscribing so the widget is current on show. OnDisable
    /// removes the handler, so each enable adds it once and no updates arrive while the screen is
    /// hidden.
    /// </summary>
    private void OnEnable()
    {
        UpdateCurrencyPrice();
        AccountState.User.UpdateCurrencyItemsNotifier += UpdateCurrencyPrice;
    }

    private void OnDisable()
    {
        AccountState.User.UpdateCurrencyItemsNotifier -= UpdateCurrencyPrice;
    }

    public override void RefreshScreen()
    {
        base.RefreshScreen();
        NavigationPanelHelper.ChangeCrossPanelTitle(I2.Loc.ScriptLocalization.Screens_Titles.opponentFound, false);            
    }

    public void PlaceTutorialPortrait(Texture tex)
    {
        GetComponentInChildren<FighterInfoTable>().SetPortrait(tex);
    }

    public void TutorialActivate(Action onOpenFightScreen)
    {
        this.onOpenFightScreen = onOpenFightScreen;
        // transform.Find returns null when no child is named "Fight", and GetComponent on that
        // null then throws.
        ScreenElementsHelper.GetWidgetHighlight(transform.Find("Fight").GetComponent<UIWidget>());
    }
}
