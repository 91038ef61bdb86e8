/*
 * Lists trainers or coaches for hire, or the hired staff, in an infinite scrolling grid where each
 * row can be compared against one chosen recruited fighter. Init picks the mode, fills the fighter
 * dropdown, sets the title and builds the ID list that GetData turns into row data. Picking a
 * fighter sets compareFighter, may load its extra data asynchronously and then pushes it into
 * every row. The first reload calls base.Init; later reloads refetch rows from index 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CustomNetwork;

using UnityEngine;
using Assets.Scripts.User;
using Assets.Scripts.UserData;
using Common.Constants;
using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using Common.Models.TemplateModels;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse.Buying.Market;
using Common.Packages;
using Common.Utils;
using Zadzen.Operations.CustomOperations;
using I2.Loc;

using JsonFx.Json;

public class ShopTrainers : InfiniteGridScreen
{
    /// <summary>
    /// Selects coaches (true) or trainers (false) for the hire list; it is ignored once
    /// staffOverview is set.
    /// </summary>
    private bool isCoach;
    [SerializeField]
    private GameObject noTrainersLabel;

    //other fighter to compare to
    private FighterInfo compareFighter;
    [SerializeField]
    private UIPopupList dropDown;
    [SerializeField]
    private UILabel compareNameLabel;

    /// <summary>
    /// Trainer IDs in display order; GetData and ScrollDataCount index into it, so ReloadTrainers
    /// must have run first.
    /// </summary>
    private List<short> trainersList;
    /// <summary>
    /// When set, the screen shows hired staff instead of the hire list, and this flag is passed on
    /// to rows and the info screen.
    /// </summary>
    private bool staffOverview;

    /// <summary>
    /// Every row created by TableCellCreated is added here so HideNavigations can reset it; the
    /// list is never cleared.
    /// </summary>
    private List<TrainerElements> trainerElements = new List<TrainerElements>();

    public ShopTrainers()
    {
    }

    public void InitOverview()
    {
        // Must be set before Init so that ReloadTrainers picks hired trainers and RefreshScreen
        // picks the overview title.
        staffOverview = true;

        Init(true); // Isn't used for overview
    }

    public void Init(bool _isCoach)
    {
        isCoach = _isCoach;
        FillFighterDropDown();

        RefreshScreen();

        ReloadTrainers();

        // Delayed by 0.15 s so the scroll view has laid out the new rows before its position is
        // reset.
        Invoke("ResetPosition", 0.15f); // Make sure the scrollviewmanager was correctly calculated
    }

    private void ResetPosition()
    {
        scrollViewManager.mScrollView.ResetPosition();
    }

    public override void Init()
    {
    }

    private void LoadFighterAdditionalDTO()
    {
        // With no comparer set, the rows are cleared but nothing is refetched; with one set, its
        // extra DTO is loaded once and then the table is reloaded.
        if (compareFighter != null)
        {
            if (compareFighter.fighterAdditionalDTO == null)
            {
                Singleton<PopupSystem>.Instance.ShowLoadingAnimation();
                // The loading animation stays up until this callback runs, and the rows are fed
                // only after the data has arrived.
                Singleton<GymManager>.Instance.Gym.LoadSingleAdditionalDTO(compareFighter, () => {
                    Singleton<PopupSystem>.Instance.HideLoadingAnimation();
                    FeedComparerToTrainers();
                    ReadyToReload();
                });
            }
            else
            {
                FeedComparerToTrainers();
                ReadyToReload();
            }
        }
        //if there is no comparing fighter, feed it to the trainers
        else
        {
            FeedComparerToTrainers();
        }
    }

    private void FeedComparerToTrainers()
    {
        //foreach trainer that is shown, update comparer
        foreach (UIWidget w in scrollViewManager.mChildren)
        {
            // Expects every visible child widget to carry a TrainerElements component.
            w.gameObject.GetComponent<TrainerElements>().UpdateFighterToCompare(compareFighter);
        }
    }

    private void ReadyToReload()
    {
        if (!isInited)
        {
            // The first call builds the grid; later calls refetch from index 0 up to the current
            // fetch window.
            base.Init();//first time initial
        }
        else
        {
            GetData(0, GetDataMaxIndex(getDataCount), TableDataReceived);
        }
    }

    //other fighter dropdown
    private void FillFighterDropDown()
    {
        dropDown.Clear();
        // The localized "none" entry is always first, so choosing it clears the comparison in
        // CompareFighterChosen.
        dropDown.AddItem(ScriptLocalization.Game_Common.none);

        foreach (KeyValuePair<long, FighterInfo> item in Singleton<GymManager>.Instance.Gym.AllFighters)
        {
            if (item.Value.IsRecruited)
            {
                dropDown.AddItem(item.Value.fighterSimpleDTO.Info.GetFighterInfo().GetFullname());
            }
        }

        dropDown.isAnimated = false;
        // Only the label is reset here; compareFighter keeps its value until a dropdown choice is
        // made.
        compareNameLabel.text = ScriptLocalization.Game_Common.none;
    }

    public void CompareFighterChosen()
    {
        // Dropdown changes raised while the dropdown is being filled during Init arrive before
        // isInited and are ignored.
        if (!isInited)
        {
            return;        
        }
        
        if (dropDown.value.Equals(ScriptLocalization.Game_Common.none))
        {
            compareFighter = null;
        }
        else
        {
            // Matches by full name, so the first fighter with that name wins; if none match, the
            // default pair's Value is null and no comparison is shown.
            KeyValuePair<long, FighterInfo> foundPair = Singleton<GymManager>.Instance.Gym.AllFighters.FirstOrDefault(f => f.Value.fighterSimpleDTO.Info.GetFighterInfo().GetFullname().Equals(dropDown.value));
            compareFighter = foundPair.Value;
        }

        //write name
        if (!dropDown.value.Equals(string.Empty))
        {
            compareNameLabel.text = dropDown.value;
        }

        //Load fighter info
        LoadFighterAdditionalDTO();
    }

    public void ReloadTrainers()
    {
        if (trainersList != null)
        {
            trainersList.Clear();
        }

        // The previous list is cleared before it is replaced, so any holder of the old reference
        // sees it empty.
        trainersList = staffOverview ? GetHiredTrainers() : GetAvailableTrainers(isCoach);

        ResetData();
        ReadyToReload();
    }

    private List<short> GetAvailableTrainers(bool isCoach)
    {
        List<short> finalList = new List<short>();
        // Filters by coach flag and sorts by ascending tier; trainers of equal tier keep the
        // dictionary's enumeration order because OrderBy is stable.
        var sortedTrainers = Singleton<GymManager>.Instance.Gym.AvailableTrainers.Where(t => t.Value.IsCoach() == isCoach).OrderBy(x => x.Value.Tier);

        foreach (KeyValuePair<short, TrainerGRSI> item in sortedTrainers)//sort by tier
        {
            finalList.Add(item.Key);
        }

        return finalList;
    }

    private List<short> GetHiredTrainers()
    {
        List<short> finalList = new List<short>();

        // Hired staff are listed with coaches and trainers mixed, ordered by tier only.
        foreach (KeyValuePair<short, TrainerGRSIDetailed> item in Singleton<GymManager>.Instance.Gym.HiredTrainersDetailed.OrderBy(t => t.Value.trainerGRSI.Tier))//sort by tier
        {
            finalList.Add(item.Key);
        }

        return finalList;
    }

    private void OnTrainerPressed(short theTrainerId)
    {
        ShopStaffItemInfo itemInfo = (ShopStaffItemInfo)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Shop_Item_StaffInfo, false, false, true, true);
        itemInfo.Init(theTrainerId, staffOverview);
        itemInfo.Open();
    }

    public override void RefreshScreen()
    {
        if (staffOverview)
        {
            NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.staffOverview);
        }
        else
        {
            if (isCoach)
            {
                NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.coaches, true);
            }
            else
            {
                NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.trainers, true);
            }
        }

        base.RefreshScreen();
    }

    protected override void TableCellCreated(GameObject theObject)
    {
        TrainerElements element = theObject.GetComponent<TrainerElements>();
        element.Init(OnTrainerPressed, compareFighter, staffOverview);

        NavigationScreenElement navElement = element.GetOrAddComponent<NavigationScreenElement>();
        navElement.SetScreenNavigateTo(MMAScreen_Type.Shop_Item_StaffInfo);

        trainerElements.Add(element);
    }

    public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        List<object> data = new List<object>();
        for (int i = startPlace; i < startPlace + count; ++i)
        {
            // Builds one row for each index from startPlace to startPlace+count-1. The row is
            // highlighted only while navigation is shown and either no ID filter exists or this ID
            // is in it. The last flag marks the free-trainer recruit quest.
            data.Add(new ShopTrainerElementData(trainersList[i], ShowingNavigation && (NavItemIDS == null || NavItemIDS.Contains(trainersList[i])), QuestAction == QuestAction.RecruitFreeTrainer));
        }

        receivedCallback(data);

        // Runs after the callback, so it sees the updated item list: an empty list shows the "no
        // trainers" label.
        noTrainersLabel.gameObject.SetActive(scrollViewManager.itemDatas.Count == 0);
    }

    protected override int ScrollDataCount { get { return trainersList.Count; } }

    public override void ShowNavigation(MMAScreen_Type nextScreenType, QuestAction questAction, short[] ids, bool shouldHighlight = true)
    {
        // Highlighting is always turned off here, whatever the caller asked for.
        base.ShowNavigation(nextScreenType, questAction, ids, false);

        // If any coach is available for hire, navigation is stopped at once.
        if (Singleton<GymManager>.Instance.Gym.AvailableTrainers.Any(t => t.Value.IsCoach()))//hides navigation
        {
            HideNavigations(true);
        }
    }

    public override void HideNavigations(bool stopShowing)
    {
        base.HideNavigations(stopShowing);
        
        // Destroys each row's highlight object and returns the row to its normal look.
        trainerElements.ForEach(delegate(TrainerElements te) { 
            if (te.highlighting != null)
            {
                Destroy(te.highlighting.gameObject);
            }

            te.SetNormalState();
        });
    }
}
