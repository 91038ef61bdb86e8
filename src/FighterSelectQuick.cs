/*
 * Lets the player pick their own fighter for a quick fight, in one of three modes set by the Init
 * methods before a click. Difficulty mode opens the opponent-found screen for an open-weight
 * search. Fighter mode goes straight to the pre-fight screens against a given opponent. Fight-type
 * mode opens the opponent-type picker. Init queues an icon request; RequestResources preloads the
 * gym's fighters, or the tutorial's recruit appearances, and the list is built once when they
 * load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.User;
using Common.Models.StorageModels;
using Zadzen.Storage;
using Common.Enums;

public class FighterSelectQuick : FighterSelect
{
    private Difficulty theDifficulty;
    private FighterInfo selectedFighter;
    private FighterInfo opponentFighter;
    /// <summary>
    /// With no Init method called, this holds the enum's default, DifficultyMode, the first member.
    /// </summary>
    private SelectMode currentMode;

    /// <summary>
    /// Ensures the base list is built only once, even if the icon manager reports loaded resources
    /// more than once.
    /// </summary>
    private bool alreadyLoaded;

    public override void Init()
    {
        Singleton<IconManager>.Instance.QueueRequest(this);
    }

    public override void RequestResources()
    {
        if (!Singleton<TutorialManager>.Instance.isTutorial)
        {
            Singleton<IconManager>.Instance.PreloadFightersFromList(Singleton<GymManager>.Instance.Gym.AllFighters);
        }
        else
        {
            // During the tutorial the fighters come from the tutorial data rather than the
            // player's gym.
            Singleton<IconManager>.Instance.PreloadFightersFromBytes(Singleton<TutorialManager>.Instance.TutorialData.RecruitAppearances);
        }
    }

    public void InitDifficultyMode(Difficulty theDifficulty)
    {
        currentMode = SelectMode.DifficultyMode;
        this.theDifficulty = theDifficulty;
    }

    public void InitFightTypeSelectMode()
    {
        currentMode = SelectMode.FightTypeSelectMode;
    }

    public void InitFighterMode(FighterInfo opponentFighter)
    {
        currentMode = SelectMode.FighterMode;
        this.opponentFighter = opponentFighter;
    }

    public override void OnResourcesLoaded()
    {
        if (!alreadyLoaded)
        {
            this.Init(null, this.OnFighterClick, null, false, true, true, MMAScreen_Type.Fight_Quick_Found);
            alreadyLoaded = true;
        }
    }

    private void OnFighterClick(FighterInfo theFighter)
    {
        selectedFighter = theFighter;
        // Preloads the picked fighter's portrait before any mode opens the next screen.
        Singleton<IconManager>.Instance.PreloadFightersFromList(new Dictionary<long, FighterInfo> { { this.selectedFighter.ID, this.selectedFighter } }, true);

        if (currentMode == SelectMode.DifficultyMode)
        {
            OpenOpponentFoundScreen();
        }
        else if (currentMode == SelectMode.FighterMode)
        {
            // Fighter mode skips the opponent search and always uses the open-weight opponent
            // type.
            NavigationBundlesHelper.OpenPreFightInfoBundleScreens(selectedFighter, opponentFighter, Common.Enums.FightType.QuickFight, FightOpponentType.openWeight);
            Singleton<AudioManager>.Instance.UIPlayOneShot(UIOneShots.COMMIT);
        }
        else if (currentMode == SelectMode.FightTypeSelectMode)
        {
            Singleton<ScreensManager>.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross, true);

            FightOpponentTypeSelect fightSelectType = (FightOpponentTypeSelect)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_FightOpponentTypeSelect);
            fightSelectType.Init(selectedFighter);
        }
    }

    enum SelectMode
    {
        DifficultyMode,
        FighterMode,
        FightTypeSelectMode
    }

    private void OpenOpponentFoundScreen()
    {
        ((FightOpponentFound)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_Found)).Init(selectedFighter, FightOpponentType.openWeight);
    }



    public override void RefreshScreen()
    {
        base.RefreshScreen();
        NavigationPanelHelper.ChangeCrossPanelTitle(I2.Loc.ScriptLocalization.Screens_Titles.fighterSelect, false);
    }
    public void StartTutorial(Action onTapOnFighter)
    {
        StartCoroutine(WaitAndActivateTutorial(onTapOnFighter));
    }

    System.Collections.IEnumerator WaitAndActivateTutorial(Action onTapOnFighter)
    {
        // Checks again at each end of frame and keeps waiting as long as FightersTable stays null.
        // Only then is the tutorial step attached to it.
        while (FightersTable == null)
        {
            yield return new WaitForEndOfFrame();
        }

        FightersTable.OnActivateRecruitTutorialSecond(onTapOnFighter);
    }

}
