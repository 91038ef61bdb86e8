/*
 * Init keeps the callbacks and flags, empties Elements and starts ScreenElementsManager's
 * PopulateFighters coroutine, which builds the rows and reports them to GetFighterElements. That
 * step swaps in the new rows, updates the full-roster, recruit and no-fighters indicators and
 * calls elementsLoaded. A tap on a row goes through OnFighterClick, which filters it and fires the
 * tutorial hook before the select action. Tick callbacks go to the coroutine unfiltered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.User;
using UnityEngine;

// The fighters list of a fighter-select screen: one FighterInformationElements row per fighter; busy fighters
// (training, resting) are not picked unless the list ignores that.
public class FightersTable : MonoBehaviour
{
    public delegate void HeavyListReceiver(SortedList<long, FighterInformationElements> elements);

    [SerializeField] protected UIGrid fighterGrid;
    [SerializeField] protected GameObject fighterItem;
    [SerializeField] protected GameObject recruitButton;
    [SerializeField] protected GameObject fullRosterLabel;
    [SerializeField] protected GameObject noFightersLabel;
    [SerializeField] protected UIScrollView scrollView;

    protected Action elementsLoaded;
    protected Action<FighterInformationElements> FighterSelectAction;
    protected Action<FighterInformationElements, bool> FighterTickSelectAction;
    private bool ignoreCD;
    private bool showRecruit;
    private Action tutorialTap;

    public SortedList<long, FighterInformationElements> Elements { get; private set; }

    public void Init(Dictionary<long, FighterInfo> fighters, Action<FighterInformationElements> fighterSelectAction, Action<FighterInformationElements, bool> fighterTickSelectAction,
        bool _ignoreCD, bool _showRecruit)
    {
        FighterSelectAction = fighterSelectAction;
        FighterTickSelectAction = fighterTickSelectAction;
        ignoreCD = _ignoreCD;
        showRecruit = _showRecruit;
        // Until the coroutine reports back, Elements is empty rather than holding the new rows.
        Elements = new SortedList<long, FighterInformationElements>();
        // A null dictionary becomes an empty one, so the table ends up with no rows and shows the
        // no-fighters label.
        StartCoroutine(ScreenElementsManager.PopulateFighters(fighterGrid, fighterItem, fighters ?? new Dictionary<long, FighterInfo>(), OnFighterClick, FighterTickSelectAction, GetFighterElements));
    }

    private void OnFighterClick(FighterInformationElements element)
    {
        // With ignoreCD set, fighters that are not available can still be selected.
        if (!ignoreCD && !element.FighterBase.IsAvailable())
        {
            return;
        }
        if (tutorialTap != null)
        {
            tutorialTap();
            // Cleared before the select action, so it fires once, on the first tap that passes the
            // check above.
            tutorialTap = null;
        }
        if (FighterSelectAction != null)
        {
            FighterSelectAction(element);
        }
    }

    protected void GetFighterElements(SortedList<long, FighterInformationElements> elements)
    {
        Elements = elements;
        CheckFullRoster();
        CheckNoFighters();
        if (elementsLoaded != null)
        {
            elementsLoaded();
        }
    }

    // The recruit button shows while the gym has room for more fighters.
    public void HideRecruitButton()
    {
        recruitButton.SetActive(false);
    }

    public void CheckFullRoster()
    {
        // With a members limit of 5, five rows count as full: the full label shows and the recruit
        // button hides. Null Elements counts as not full.
        bool full = Elements != null && Elements.Count >= Singleton<GymManager>.Instance.Gym.CurrentGymTypeGRSI.MembersLimit;
        fullRosterLabel.SetActive(full);
        recruitButton.SetActive(showRecruit && !full);
    }

    public void CheckNoFighters()
    {
        noFightersLabel.SetActive(Elements == null || Elements.Count == 0);
    }

    public void ResetScroll()
    {
        scrollView.ResetPosition();
    }

    public void ResetStatuses()
    {
        if (Elements == null)
        {
            return;
        }
        // Only the isSelected flags are cleared; null entries are skipped.
        foreach (var element in Elements.Values.Where(e => e != null))
        {
            element.isSelected = false;
        }
    }

    // The tutorial waits for the first tap on a fighter.
    public void OnActivateRecruitTutorialSecond(Action onTapOnFighter)
    {
        // A later call replaces an action still waiting.
        tutorialTap = onTapOnFighter;
    }
}
