/*
 * Offers three tournament tiers (small, large and grand) for the fighters passed to Init. It adds
 * one option per tier from a prefab under the grid, each given a random integer from 60 to 599.
 * Clicking an option opens the information screen and hands it the same fighters and the chosen
 * tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.User;
using Common.Enums;
using Common.Models.TemplateModels;
using Common.Models.TemplateModels.Tournaments;
using Common.Packages;
using Common.Resources;
using Common.Utils;
using Zadzen.Operations.CustomOperations;
using CustomNetwork.Operations;
using I2.Loc;

public class TournamentOptionsScreen : MMAScreen {

    [SerializeField]
    UIGrid optionGrid;
    [SerializeField]
    GameObject optionPrefab;
    
    bool singleMode;
    List<FighterInfo> signedUpFighters;

    public void Init(List<FighterInfo> fighters)
    {
        signedUpFighters = fighters;
        // True only when exactly one fighter is signed up.
        singleMode = fighters.Count == 1;
        base.Init();
        // Runs after base.Init and adds three new children to the grid each time it is called.
        PopulateOptions();
    }

    void PopulateOptions()
    {
        TournamentOption small = NGUITools.AddChild(optionGrid.gameObject, optionPrefab).GetComponent<TournamentOption>();
        small.Init(ScriptLocalization.Screens_Tournament.Small_Tournament, UnityEngine.Random.Range(60, 600), TournamentTierType.Small, OptionClicked);
                
        TournamentOption large = NGUITools.AddChild(optionGrid.gameObject, optionPrefab).GetComponent<TournamentOption>();
        large.Init(ScriptLocalization.Screens_Tournament.Large_Tournament, UnityEngine.Random.Range(60, 600), TournamentTierType.Large, OptionClicked);
                
        TournamentOption grand = NGUITools.AddChild(optionGrid.gameObject, optionPrefab).GetComponent<TournamentOption>();
        grand.Init(ScriptLocalization.Screens_Tournament.Grand_Tournament, UnityEngine.Random.Range(60, 600), TournamentTierType.Grand, OptionClicked);
    }

    void OptionClicked(TournamentTierType ttype)
    {
        // The information screen is filled through InitCustom right after it is opened.
        TournamentInformation informationScreen = (TournamentInformation)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Tournament_Information, true, false, true, true);
        informationScreen.InitCustom(signedUpFighters, ttype);
    }
}
