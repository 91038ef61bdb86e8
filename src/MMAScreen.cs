using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen of the game's UI; ScreensManager opens it in a bundle of screens (MMABundleScreens) and closes it.
/// </summary>
public class MMAScreen : MonoBehaviour, ICanLoadResources
{
    public delegate void ScreenDelegate(MMAScreen screen);

    public MMAScreen_Type ScreenType;
    public int ScreenN;
    public List<UIScrollView> ScreenScrolls = new List<UIScrollView>();
    public Action customCrossButtonAction;

    public TweenPosition ShowAnimationTweener { get; set; }
    public TweenPosition HideAnimationTweener { get; set; }
    public MMABundleScreens BundleScreens { get; private set; }
    public bool Culled { get; private set; }

    public event ScreenDelegate OnScreenOpened;
    public event ScreenDelegate OnScreenClosed;

    private ScreenDelegate bundleOpened, bundleHidden;

    public void SetBundle(MMABundleScreens bundle, ScreenDelegate opened, ScreenDelegate hidden)
    {
        BundleScreens = bundle;
        bundleOpened = opened;
        bundleHidden = hidden;
    }

    public virtual void Init()
    {
    }

    public virtual void Open(bool shouldAnimate = true)
    {
        gameObject.SetActive(true);
        // The bundle's callback runs before the public subscribers.
        if (bundleOpened != null) bundleOpened(this);
        if (OnScreenOpened != null) OnScreenOpened(this);
        // A coroutine needs an active GameObject, so this must come after SetActive(true).
        StartCoroutine(RefreshOnceOpened());
    }

    // Once open (its opener's Init run, the portraits it asked for loaded), the screen refreshes as on a return (its title).
    private IEnumerator RefreshOnceOpened()
    {
        // Without this frame, Holds would be checked before the opener has queued the screen, and
        // the refresh would come too early.
        yield return null;
        // Holds stays true while the screen is queued or loading. It turns false in the
        // IconManager Update that calls OnResourcesLoaded.
        yield return new WaitUntil(() => !Singleton<IconManager>.Instance.Holds(this));
        // Opened with no title bar (the tournament menu from the live feed), it has no title to refresh.
        if (Singleton<ScreensManager>.Instance.CurrentNavigationPanel != null) RefreshScreen();
    }

    public virtual void Close()
    {
        // Deactivating stops a waiting RefreshOnceOpened, so a screen closed before its portraits
        // arrive never runs that refresh.
        gameObject.SetActive(false);
        if (bundleHidden != null) bundleHidden(this);
        if (OnScreenClosed != null) OnScreenClosed(this);
    }

    // Shown again when the player comes back to its bundle.
    public virtual void ReturnTo(bool shouldAnimate = true)
    {
        // Unlike Open, this fires no bundle callback or events and does not wait for portraits.
        gameObject.SetActive(true);
        RefreshScreen();
    }

    // Back: to the bundle opened before this one.
    public virtual void OnBack()
    {
        Singleton<ScreensManager>.Instance.OpenPreviousBundleScreen(true);
    }

    public virtual void RefreshScreen()
    {
    }

    // A screen with resources to load (fighter icons) asks for them here and is told in OnResourcesLoaded.
    public virtual void RequestResources()
    {
    }

    public virtual void OnResourcesLoaded()
    {
    }

    // Swiping shows the screen and its neighbours and culls the rest of the bundle.
    public virtual void CullShow()
    {
        Culled = false;
        // Culling changes only the panel's alpha, so the object stays active and its coroutines
        // keep running. A UIPanel is required on the same GameObject.
        GetComponent<UIPanel>().alpha = 1f;
    }

    public virtual void CullHide()
    {
        Culled = true;
        GetComponent<UIPanel>().alpha = 0f;
    }

    public virtual void SlideDone()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    // A screen button's action (the fight result's continue button).
    public delegate void ButtonAction();
}

public enum MMAScreen_Type
{
    Main,
    LoadingScene,
    NotReady,
    AllHistory,
    ChooseProgressScreen,
    Help_HelpScreen,
    Settings_Settings,
    Roster_Index,
    Fight_Arena_Breakdown,
    Fight_Arena_Fight,
    Fight_Arena_Result,
    Fight_Arena_Versus,
    Fight_Campaign_Index,
    Fight_Gym_Fight,
    Fight_Gym_FightersSelect,
    Fight_Quick_FightOpponentTypeSelect,
    Fight_Quick_FighterSelect,
    Fight_Quick_Found,
    Fight_Quick_FriendlyFighterSelect,
    Fight_Quick_FriendsSelect,
    Fight_Tournament_FightInfo,
    Fight_Tournament_Information,
    Fight_Tournament_Menu,
    Fight_Tournament_Options,
    Fight_Tournament_Overview,
    Fight_Tournament_TreeView,
    Fighter_History,
    Fighter_Information,
    Fighter_Skills,
    Fighter_Tactics,
    Fighter_Talents,
    Manager_Index,
    Manager_Achievements,
    Manager_HighScore_Index,
    Manager_HighScore_TopFighter,
    Manager_HighScore_TopGym,
    Manager_HighScore_TopManager,
    Shop_Item_StaffInfo,
    Shop_TrainerCategories,
    Shop_Trainers,
    Social_Index,
    Social_Chat,
    Social_CommunityNews,
    Social_Friends,
    Social_GymVisit,
    Social_Maintenance
}
