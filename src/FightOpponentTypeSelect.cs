/*
 * Builds the two fixed quick fight kinds and lets ScreenElementsManager fill the grid with them
 * over a coroutine. A tap opens the opponent-found screen for the row's fighter and kind.
 */
using System.Collections.Generic;
using Assets.Scripts.User;
using I2.Loc;
using UnityEngine;

// The quick fight's kinds (open weight, weight class) for a chosen fighter; a tap looks for an opponent.
public class FightOpponentTypeSelect : MMAScreen
{
    [SerializeField] private UIGrid typesGrid;
    [SerializeField] private GameObject typeItem;

    public void Init(FighterInfo fighter)
    {
        // Reward and cost are not set, so both stay 0 in these entries.
        var types = new List<FightTypeSelectData>
        {
            new FightTypeSelectData { fightOpponentType = FightOpponentType.openWeight, textureResourceName = "openWeight", titleColor = Color.white, titleText = "Open weight" },
            new FightTypeSelectData { fightOpponentType = FightOpponentType.restrictedWeight, textureResourceName = "weightClass", titleColor = Color.white, titleText = "Weight class" }
        };
        StartCoroutine(ScreenElementsManager.PopulateFightTypeItems(this, typesGrid, typeItem, types, fighter, OnTypeClick));
        base.Init();
    }

    private void OnTypeClick(FightOpponentTypeElement element)
    {
        // The cast holds only if this screen type opens a FightOpponentFound; otherwise it throws
        // InvalidCastException.
        FightOpponentFound found = (FightOpponentFound)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Quick_Found);
        found.Init(element.SelectedFighter, element.FightOpponentType);
    }

    public override void RefreshScreen()
    {
        base.RefreshScreen();
        NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.fighterSelect, false);
    }
}
