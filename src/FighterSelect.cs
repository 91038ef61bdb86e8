/*
 * Shows a list of fighters in a FightersTable and passes the table's taps and tick toggles on to
 * the callbacks given to Init, as the element's FighterBase. The table is created as a child of
 * this screen on the first Init and reused after that. When isGymFighters is set, the gym's owned
 * fighters are shown instead of the dictionary passed in.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.User;
using UnityEngine;

// A screen that lists fighters (the gym's own, or those given) in a FightersTable; a tap picks one.
public class FighterSelect : MMAScreen
{
    [SerializeField] protected FightersTable FightersTablePrefab;

    protected FightersTable FightersTable;
    protected bool ignoreCD;
    protected bool showRecruit;
    protected Action<FighterInfo> FighterClickCallback;
    protected Action<FighterInfo, bool> FighterTickClickCallback;

    public void Init(Dictionary<long, FighterInfo> fighters, Action<FighterInfo> fighterClickCallback, Action<FighterInfo, bool> fighterTickClickCallback,
        bool _ignoreCD, bool _showRecruit, bool isGymFighters, MMAScreen_Type navScreen)
    {
        ignoreCD = _ignoreCD;
        showRecruit = _showRecruit;
        FighterClickCallback = fighterClickCallback;
        FighterTickClickCallback = fighterTickClickCallback;
        // Later Init calls only re-initialise the existing table with the new fighters and
        // callbacks.
        if (FightersTable == null)
        {
            FightersTable = NGUITools.AddChild(gameObject, FightersTablePrefab.gameObject).GetComponent<FightersTable>();
        }
        // With isGymFighters true the fighters argument is never read, so the roster can pass
        // null.
        FightersTable.Init(isGymFighters ? Singleton<GymManager>.Instance.Gym.OwnedFighters : fighters, OnFighterClick, OnFighterTick, ignoreCD, showRecruit);
    }

    private void OnFighterClick(FighterInformationElements element)
    {
        // Either callback may be null (the roster passes none for ticks), and then the event is
        // dropped.
        if (FighterClickCallback != null)
        {
            FighterClickCallback(element.FighterBase);
        }
    }

    private void OnFighterTick(FighterInformationElements element, bool selected)
    {
        if (FighterTickClickCallback != null)
        {
            FighterTickClickCallback(element.FighterBase, selected);
        }
    }
}
