/*
 * Builds the fight-difficulty screen from the quick-fight grid storage. Init splits the stored
 * entries so the Friendly id goes to the top grid and every other id to the main grid, then fills
 * both grids (outside the tutorial) with one shared click handler, SelectDifficulty. A chosen
 * difficulty opens the quick fighter-select screen in difficulty mode, or the friends-select
 * screen for the Friendly entry. ActivateTutorial hides the profile widgets and arms the tutorial
 * on one Difficulty child picked by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zadzen.Operations.CustomOperations;
using Common.Operations.DataTransferObjects;
using Common.Operations.Request;
using Common.Operations.RequestAndResponse;
using Zadzen.Storage;
using Common.Models.StorageModels.GridStorageItems;
using Common.Enums;
using I2.Loc;
using Assets.Scripts.User;

public class FightDifficulty : MMAScreen
{

    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel pointsValue;
    [SerializeField]
    private UILabel skillpointsTitle;
    [SerializeField]
    private SkillsProgressBar barPrefab;
    [SerializeField]
    private GameObject barAnchor;
    [SerializeField]
    private UIGrid difficultyGrid;
    [SerializeField]
    private GameObject difficultyItem;
    [SerializeField]
    private UIGrid topDifficultyGrid;
    [SerializeField]
    private UITexture portrait;

    private Difficulty difficulty;
    private SkillsProgressBar theBar;
    private int GymID;
    private int FighterID;

    private List<FighterInfo> Fighters;
    private List<int> FighterIDs;

    /// <summary>
    /// Keyed by difficulty id. After Init, the Friendly id is only in topGridDifficulties and every
    /// other id is only here.
    /// </summary>
    private Dictionary<byte, QuickFightGRSI> difficulties;
    private Dictionary<byte, QuickFightGRSI> topGridDifficulties;

    public override void Init()
    {
        base.OnResourcesLoaded();

        Singleton<PopupSystem>.Instance.HideLoadingAnimation();

        topGridDifficulties = new Dictionary<byte, QuickFightGRSI>();
        difficulties = new Dictionary<byte, QuickFightGRSI>();

        // Entries are stored through the indexer rather than Add, so a repeated key replaces the
        // earlier entry instead of throwing.
        foreach (KeyValuePair<byte, QuickFightGRSI> item in Storage.GetGrid<Common.Models.StorageModels.GridStorageItems.QuickFightGSI>().Values)
        {
            if (item.Key == (byte)FightDifficultyType.Friendly)
            {
                topGridDifficulties[item.Key] = item.Value;
            }
            else
            {
                difficulties[item.Key] = item.Value;
            }
        }

        if (!Singleton<TutorialManager>.Instance.isTutorial)
        {
            // The main grid also gets the gym's highest tier. The top grid below gets fixed
            // arguments instead, so its content does not depend on the gym.
            StartCoroutine(ScreenElementsManager.PopulateDifficultyItems(this, difficultyGrid, difficultyItem, difficulties, SelectDifficulty, Singleton<GymManager>.Instance.Gym.HighestGymTier));

            StartCoroutine(ScreenElementsManager.PopulateDifficultyItems(this, topDifficultyGrid, difficultyItem, topGridDifficulties, SelectDifficulty, 10, true));
        }

        base.Init();
        RefreshScreen();
    }

    public void SelectDifficulty(Difficulty difficulty)
    {
        // Ids above Friendly go to the quick fighter picker, which keeps the Difficulty for its
        // difficulty mode. Friendly and any lower id take the friends path.
        if (difficulty.difficultyId > (byte)FightDifficultyType.Friendly)

        {
            FighterSelectQuick fighterSelect = (FighterSelectQuick)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_FighterSelect);
            fighterSelect.InitDifficultyMode(difficulty);
        }
        else
        {
            // With no fighter free to fight, the tap does nothing, as a tap on a busy fighter does.
            FighterInfo available = Singleton<GymManager>.Instance.Gym.OwnedFighters.Values.FirstOrDefault(f => f.IsAvailable());
            // The player does not choose their own fighter here. The first available owned
            // fighter, in the dictionary's enumeration order, is passed on as the player's fighter
            // for the friendly fight.
            if (available != null)
            {
                ((FightFriendsSelect)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_FriendsSelect)).Init(available.ID);
            }
        }
    }

    public override void RefreshScreen()
    {
        base.RefreshScreen();
        NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.difficultySelect);
    }

    public void ActivateTutorial(Action<Difficulty> selectDifficulty, Texture rt)
    {
        // The tutorial data index selects among this screen's Difficulty children in hierarchy
        // order. An index past the array's end throws IndexOutOfRangeException.
        GetComponentsInChildren<Difficulty>()[Singleton<TutorialManager>.Instance.TutorialData.DifficultySelect].ActivateTutorialPart(selectDifficulty);

        pointsValue.gameObject.SetActive(false);

        // skillpointsTitle and the progress bar are null-checked, so screens without them still
        // pass. The name label, points value and portrait are used directly.
        if (skillpointsTitle != null)
        {
            skillpointsTitle.gameObject.SetActive(false);
        }

        nameLabel.gameObject.SetActive(false);
        portrait.gameObject.SetActive(false);
        theBar = transform.GetComponentInChildren<SkillsProgressBar>();

        if (theBar != null)
        {
            theBar.gameObject.SetActive(false);
        }


    }
}
