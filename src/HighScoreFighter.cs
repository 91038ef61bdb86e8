/*
 * Shows the fighter highscore list, adding weight-class and gender dropdowns to the shared
 * highscore screen filters. Init fills both dropdowns from storage grids, each with an extra 255
 * entry that means no restriction. Picking an entry updates currentWeightClass or currentGender
 * and the matching label, and can reload the list through ResetData(true). GetData sends one paged
 * request with these choices plus a region and nationality taken from the base filter state. It
 * uses maxReceivedRank to drop a page whose ranks fall behind rows already received.
 */
using System;
using System.Collections.Generic;
using Common.Operations.CustomOperations;
using Common.Enums;
using I2.Loc;
using Zadzen.Operations.CustomOperations;
using Zadzen.Logger;
using UnityEngine;
using Zadzen.Storage;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.RequestAndResponse;

public class HighScoreFighter : HighscoreScreen 
{
    [SerializeField] private DropDownGrid weightClassDropdown;
    [SerializeField] private DropDownGrid genderDropdown;
    [SerializeField] private UILabel weightClassLabel;
    [SerializeField] private UILabel genderLabel;

    /// <summary>
    /// Null means no weight restriction. Set by WeightclassChosen and sent as the weight class in
    /// GetData's request.
    /// </summary>
    private byte? currentWeightClass;
    /// <summary>
    /// Null means any gender. Set by GenderChosen, WeightclassChosen and GenderTogglePressed.
    /// </summary>
    private byte? currentGender;
    /// <summary>
    /// Highest Rank received since the list was last empty. GetData resets it to 0 when
    /// scrollViewManager.itemDatas is empty.
    /// </summary>
    private int maxReceivedRank = 0;

    public override void Init()
    {
        InitScroll();

        OnResourcesLoaded();

        genderDropdown.Init(GetGenderDict(), GenderChosen, ShakeFilterButton);
        // Registering in allDropdowns lets CloseAllDropdowns reach this dropdown from
        // SeeWeightClasses and SeeGenders.
        allDropdowns.Add(genderDropdown);

        weightClassDropdown.Init(GetWeightClassDict(), WeightclassChosen, ShakeFilterButton);
        allDropdowns.Add(weightClassDropdown);
    }

    private Dictionary<byte, string> GetWeightClassDict()
    {
        Dictionary<byte, string> weightClassDict = new Dictionary<byte, string>();

        // Key 255 is the "any weight" entry, which WeightclassChosen turns into a null filter. If
        // the grid also held key 255, Dictionary.Add would throw for the duplicate key.
        weightClassDict.Add(255, ScriptLocalization.Screens_Highscore.anyWeight);
        foreach (byte key in Storage.GetGrid<WeightClassGSI>().Keys)
        {
            // Each grid key becomes an option key, with that row's Name as its label.
            weightClassDict.Add(key, Storage.GetGrid<WeightClassGSI>().Get(key).Name);
        }

        return weightClassDict;
    }

    private Dictionary<byte, string> GetGenderDict()
    {
        Dictionary<byte, string> genderDict = new Dictionary<byte, string>();

        // Same 255 convention as the weight list; GenderChosen maps it to null.
        genderDict.Add(255, ScriptLocalization.Screens_Highscore.anyGender);
        foreach (byte key in Storage.GetGrid<GenderGroupGSI>().Keys)
        {
            genderDict.Add(key, Storage.GetGrid<GenderGroupGSI>().Get(key).Name);
        }

        return genderDict;
    }

    protected override void FilterChosen(KeyValuePair<byte, string> _filter, bool reset)
    {
        base.FilterChosen(_filter, reset);

        // Both extra dropdowns stay visible only for filters whose byte value is below Friends, so
        // Friends and any later filter hide them.
        weightClassDropdown.gameObject.SetActive(currentFilter < (byte)Filters.Friends);
        genderDropdown.gameObject.SetActive(currentFilter < (byte)Filters.Friends);
    }

    private void WeightclassChosen(KeyValuePair<byte, string> weightClassData, bool reset)
    {
        if (weightClassData.Key == 255)
        {
            // "Any weight" lifts the restriction and enables the any-gender option again.
            currentWeightClass = null;
            HighscoreFighterFiller.restrictedWeight = false;
            genderDropdown.ToggleOption(255, true);
        }
        else
        {
            currentWeightClass = weightClassData.Key;
            HighscoreFighterFiller.restrictedWeight = true;
            // With a specific weight class, the any-gender option is disabled. If gender was still
            // any (null), option 1 is selected on the dropdown, in currentGender and in
            // genderLabel, so the request always pairs a weight class with a gender.
            genderDropdown.ToggleOption(255, false);

            if (currentGender == null)
            {
                genderDropdown.ExternalSelection(1);
                currentGender = 1;
                genderLabel.text = genderDropdown.GetSelectedValue().Value;
            }
        }

        weightClassLabel.text = weightClassData.Value;

        // With reset false, only state and labels change; true reloads through ResetData(true).
        if (reset)
        {
            ResetData(true);
        }
    }

    private void GenderChosen(KeyValuePair<byte, string> genderData, bool reset)
    {
        if (genderData.Key == 255)
        {
            currentGender = null;
        }
        else
        {
            currentGender = genderData.Key;
        }
        genderLabel.text = genderData.Value;

        if(reset)
        {
            ResetData(true);
        }
    }

    
    public void SeeWeightClasses()
    {
        if(!weightClassDropdown.isUp)
        {
            CloseAllDropdowns();
        }
        weightClassDropdown.ToggleOpen();
    }

    public void SeeGenders()
    {
        if (!genderDropdown.isUp)
        {
            CloseAllDropdowns();
        }
        genderDropdown.ToggleOpen();
    }

    /// <summary>
    /// Sets the gender straight from a nullable index and returns the text to show: the grid Name
    /// for a value, or the localized any-gender text for null. Unlike GenderChosen, it leaves the
    /// dropdown and genderLabel unchanged.
    /// </summary>
    private string GenderTogglePressed(byte? index, bool updateData)
    {
        currentGender = index;
        if (updateData)
        {
            ResetData(true);
        }

        if (index.HasValue)
        {
            return Storage.GetGrid<GenderGroupGSI>().Get(index.Value).Name;
        }
        return ScriptLocalization.Screens_Highscore.anyGender;
    }

    public override void RefreshScreen()
    {
        NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.bestFighter);
    }

    public override void GetData(int startPlace, int count, Action<List<object>> receivedCallback)
    {
        // Once gotAllTheData is set, later paging calls return without a request, and
        // receivedCallback is not invoked.
        if (gotAllTheData)
            return;

        // An empty item list marks a fresh load, so the rank mark starts again at 0.
        if (scrollViewManager.itemDatas.Count == 0)
            maxReceivedRank = 0;

        base.GetData (startPlace, count, receivedCallback);

        // The page size is cast to byte, so in the default unchecked context a count of 300 would
        // be sent as 44. The friends and local flags come from currentFilter.
        CustomNetwork.Operations.GetHighscoresOp.SendRequest(
            highscoresResponse =>
        {
            List<object> highscores = new List<object>();
            bool firstItem = false;
            foreach (Common.Operations.DataTransferObjects.HighscoreDTO hDTO in highscoresResponse.GetList())
            {
                // Only the first row is tested: if its Rank is below maxReceivedRank, the whole
                // page is replaced by an empty list. Example: after ranks 1–20 the mark is 20, so
                // a page starting at rank 5 is dropped, while one starting at 21 is kept and
                // raises the mark. An empty response also yields an empty list.
                if (!firstItem && hDTO.Rank < maxReceivedRank)
                {
                    receivedCallback(new List<object>());
                    return;
                }
                firstItem = true;

                if (maxReceivedRank < hDTO.Rank)
                    maxReceivedRank = hDTO.Rank;

                highscores.Add(hDTO);
            }
            receivedCallback(highscores);
        },
            new GetHighscoresRequest(
                0,
                startPlace,
                (byte)count,
                null,
                currentGender,
                GetRegion(),
                GetNationality(),
                currentFilter == (byte)Filters.Friends,
                currentWeightClass,
                currentFilter == (byte)Filters.Local),
            code =>
            {
                // Failures are only logged, and receivedCallback is not called for this page.
                Log.e("[HighScoreFighter] GetHighscoresRequest failed {0}", (Common.Operations.CustomErrorCode)code);
            });
    }

    protected override byte? GetRegion()
    {
        //national filter never saves a region choice
        //local filter never sends a region choice
        if (currentRegion == (byte)Regions.National || currentRegion == (byte)Regions.None ||
            currentFilter == (byte)Filters.Local)
        {
            // Region National is carried by GetNationality instead.
            return null;
        }
        return currentRegion;
    }

    protected override byte? GetNationality()
    {
        if (currentRegion == (byte)Regions.National)
        {
            //if local or friends filter are applied then the server will take care of the user nationality,
            //but on the national region filter we need to send it
            return AccountState.User.NationalityID;
        }
        return null;
    }
    
}
