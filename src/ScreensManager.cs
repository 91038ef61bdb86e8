/*
 * Keeps the open screen bundles in a list in opening order: the last is current and the one before
 * it is where back goes. NewBundle makes every bundle. It first closes or hides older ones as its
 * flags say, then forwards the new bundle's screen events to this manager's events and lets its
 * close callback drop it from the list. Awake registers the class of each screen and panel type,
 * found by name through reflection, in Resources.PrefabComponents. OpenByPath follows a graph
 * built from screenBranches on first use. Only one navigation panel is current at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Opens and closes the game's screens. A screen is its prefab under "GUI/Screens/" (the type's parts as folders)
/// holding its screen class; screens open in bundles (MMABundleScreens) kept in the order they were opened, so
/// that back returns to the bundle before. Above them stands the navigation panel (the title bar).
/// </summary>
public class ScreensManager : Singleton<ScreensManager>
{
    /// <summary>
    /// The screen type's name, with each '_' made '/', follows this prefix: Fight_Arena_Fight gives
    /// GUI/Screens/Fight/Arena/Fight.
    /// </summary>
    private const string ResourceScreenPrefix = "GUI/Screens/";
    /// <summary>
    /// Every bundle is a copy of this one prefab, and its screens are added into it afterwards.
    /// </summary>
    private const string BundlePrefabPath = "GUI/Screens/BundleScreens";
    /// <summary>
    /// The panel type's name follows this prefix, giving the same key Awake registers the panel
    /// class under.
    /// </summary>
    private const string NavigationPanelPrefix = "GUI/NavigationPanels/";

    // The screen class on each screen type's prefab, by its name; a type with no class of its own is a plain MMAScreen.
    private static readonly Dictionary<MMAScreen_Type, string> screenClasses = new Dictionary<MMAScreen_Type, string>
    {
        { MMAScreen_Type.Main, "MainScreen" },
        { MMAScreen_Type.NotReady, "NotReady" },
        { MMAScreen_Type.AllHistory, "AllFightersHistory" },
        { MMAScreen_Type.ChooseProgressScreen, "ChooseProgressScreen" },
        { MMAScreen_Type.Help_HelpScreen, "HelpScreen" },
        { MMAScreen_Type.Settings_Settings, "MMASettingsScreen" },
        { MMAScreen_Type.Roster_Index, "FighterSelectRoaster" },
        { MMAScreen_Type.Fight_Arena_Breakdown, "FightArenaBreakdown" },
        { MMAScreen_Type.Fight_Arena_Fight, "FightArenaFight" },
        { MMAScreen_Type.Fight_Arena_Result, "FightArenaResult" },
        { MMAScreen_Type.Fight_Arena_Versus, "FightArenaVersus" },
        { MMAScreen_Type.Fight_Campaign_Index, "FightDifficulty" },
        { MMAScreen_Type.Fight_Gym_Fight, "GymVsGymFight" },
        { MMAScreen_Type.Fight_Quick_FightOpponentTypeSelect, "FightOpponentTypeSelect" },
        { MMAScreen_Type.Fight_Quick_FighterSelect, "FighterSelectQuick" },
        { MMAScreen_Type.Fight_Quick_Found, "FightOpponentFound" },
        { MMAScreen_Type.Fight_Quick_FriendlyFighterSelect, "FighterSelectFriendly" },
        { MMAScreen_Type.Fight_Quick_FriendsSelect, "FightFriendsSelect" },
        { MMAScreen_Type.Fight_Tournament_FightInfo, "TournamentBreakdown" },
        { MMAScreen_Type.Fight_Tournament_Information, "TournamentInformation" },
        { MMAScreen_Type.Fight_Tournament_Menu, "TournamentMenu" },
        { MMAScreen_Type.Fight_Tournament_Options, "TournamentOptionsScreen" },
        { MMAScreen_Type.Fight_Tournament_Overview, "TournamentOverview" },
        { MMAScreen_Type.Fight_Tournament_TreeView, "TournamentTreeView" },
        { MMAScreen_Type.Fighter_History, "FighterHistory" },
        { MMAScreen_Type.Fighter_Information, "FighterInformation" },
        { MMAScreen_Type.Fighter_Skills, "FighterSkills" },
        { MMAScreen_Type.Fighter_Tactics, "FighterTactics" },
        { MMAScreen_Type.Fighter_Talents, "Talents" },
        { MMAScreen_Type.Manager_Index, "ManagerIndex" },
        { MMAScreen_Type.Manager_Achievements, "AchievementsScreen" },
        { MMAScreen_Type.Manager_HighScore_Index, "HighScoreIndex" },
        { MMAScreen_Type.Manager_HighScore_TopFighter, "HighScoreFighter" },
        { MMAScreen_Type.Manager_HighScore_TopGym, "HighScoreGym" },
        { MMAScreen_Type.Manager_HighScore_TopManager, "HighScoreManager" },
        { MMAScreen_Type.Shop_Item_StaffInfo, "ShopStaffItemInfo" },
        { MMAScreen_Type.Shop_Trainers, "ShopTrainers" },
        { MMAScreen_Type.Social_Index, "SocialIndex" },
        { MMAScreen_Type.Social_CommunityNews, "CommunityNewsScreen" },
        { MMAScreen_Type.Social_GymVisit, "GymVisitScreen" },
        { MMAScreen_Type.Social_Maintenance, "MaintenanceScreen" }
    };

    // The screens each screen's buttons lead to, from the main screen (the graph that navigation by path follows).
    private static readonly Dictionary<MMAScreen_Type, MMAScreen_Type[]> screenBranches = new Dictionary<MMAScreen_Type, MMAScreen_Type[]>
    {
        { MMAScreen_Type.Main, new[] { MMAScreen_Type.Manager_Index, MMAScreen_Type.Social_Index } },
        { MMAScreen_Type.Manager_Index, new[] { MMAScreen_Type.NotReady, MMAScreen_Type.Manager_HighScore_Index, MMAScreen_Type.Shop_TrainerCategories, MMAScreen_Type.Manager_Achievements } },
        { MMAScreen_Type.Manager_HighScore_Index, new[] { MMAScreen_Type.Manager_HighScore_TopFighter, MMAScreen_Type.Manager_HighScore_TopManager } },
        { MMAScreen_Type.Manager_HighScore_TopManager, new[] { MMAScreen_Type.Manager_HighScore_TopGym } },
        { MMAScreen_Type.Social_Index, new[] { MMAScreen_Type.Social_CommunityNews, MMAScreen_Type.Social_Friends, MMAScreen_Type.Social_Chat } }
    };

    private ScreenGraph screenGraph;

    /// <summary>
    /// Kept in opening order: the last is current and the one before it is what back returns to.
    /// Hidden bundles kept for returning stay in the list, and closed, destroyed ones are taken
    /// out.
    /// </summary>
    private readonly List<MMABundleScreens> bundles = new List<MMABundleScreens>();

    public event MMAScreen.ScreenDelegate OnScreenOpened;
    public event MMAScreen.ScreenDelegate OnScreenClosed;

    public NavigationPanel CurrentNavigationPanel { get; private set; }

    public TitleWithCross CurrentTitleWithCross
    {
        get { return CurrentNavigationPanel as TitleWithCross; }
    }

    public GameObject UIRoot
    {
        get { return Singleton<LoadingManager>.Instance.uiRoot.gameObject; }
    }

    public MMABundleScreens CurrentBundleScreens
    {
        get { return bundles.Count > 0 ? bundles[bundles.Count - 1] : null; }
    }

    public MMAScreen CurrentScreen
    {
        get { return CurrentBundleScreens != null ? CurrentBundleScreens.CurrentScreen : null; }
    }

    // The prefabs hold their screen and panel classes (the engine stand-in's Resources gives them from this map).
    private void Awake()
    {
        // Every enum value gets an entry. A type missing from screenClasses passes null to
        // FindClass and so maps to MMAScreen itself.
        foreach (MMAScreen_Type screenType in Enum.GetValues(typeof(MMAScreen_Type)))
        {
            Resources.PrefabComponents[GetResourcePath(screenType)] = FindClass(screenClasses.ContainsKey(screenType) ? screenClasses[screenType] : null, typeof(MMAScreen));
        }
        foreach (MMANavigationPanel_Type panelType in Enum.GetValues(typeof(MMANavigationPanel_Type)))
        {
            // The panel class is looked up by the enum name itself, so TitleWithCross maps to a
            // NavigationPanel subclass of that name if one exists.
            Resources.PrefabComponents[NavigationPanelPrefix + panelType] = FindClass(panelType.ToString(), typeof(NavigationPanel));
        }
    }

    public ScreenGraph ScreenGraph
    {
        get
        {
            if (screenGraph == null)
            {
                screenGraph = new ScreenGraph(MMAScreen_Type.Main);
                AddBranches(screenGraph.RootScreenNode, new HashSet<MMAScreen_Type>());
            }
            return screenGraph;
        }
    }

    private static void AddBranches(ScreenGraphNode node, HashSet<MMAScreen_Type> onPath)
    {
        MMAScreen_Type[] targets;
        // Add returns false when the type is already on the path from the root, which stops a
        // loop, and a type absent from screenBranches is a leaf. Each branch gets its own copy of
        // the set, so a type reached by two routes becomes two nodes. The deepest path is Main,
        // Manager_Index, Manager_HighScore_Index, Manager_HighScore_TopManager,
        // Manager_HighScore_TopGym.
        if (!onPath.Add(node.screenType) || !screenBranches.TryGetValue(node.screenType, out targets)) return;
        foreach (MMAScreen_Type target in targets)
        {
            ScreenGraphNode targetNode = new ScreenGraphNode(target);
            node.ScreenNavigateBranches.Add(new ScreenNavigateBranch(targetNode));
            AddBranches(targetNode, new HashSet<MMAScreen_Type>(onPath));
        }
    }

    // Opens the screens on the graph's path from the main screen to the screen type, each kept to come back to,
    // under the title bar as the taps open them.
    public MMAScreen OpenByPath(MMAScreen_Type screenType)
    {
        List<ScreenGraphNode> path = ScreenGraph.GetPathFromRootNode(screenType).ToList();
        if (path.Count == 0)
        {
            // A type with no path in the graph opens as one new bundle, with the current one
            // hidden and kept for back. Neither the main screen nor a title bar is opened.
            return OpenNewBundleScreen(screenType, true, false, true);
        }
        // The main screen goes first and clears every bundle and the panel. The path's first node
        // is then skipped, since that main screen is already open.
        OpenMainScreen();
        foreach (ScreenGraphNode node in path.Skip(1))
        {
            // Each later node opens under the title bar, which is created if it is not already
            // there. openPrevious hides and keeps the bundle before it: opening
            // Manager_HighScore_TopGym stacks four bundles above Main, and back retraces them one
            // at a time.
            OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross);
            OpenNewBundleScreen(node.screenType, true, false, true);
        }
        return CurrentScreen;
    }

    private static Type FindClass(string className, Type baseType)
    {
        // Only the base type's assembly is searched, matching by simple name and by assignability.
        // When two types match, the first one found wins.
        Type found = className == null ? null : baseType.Assembly.GetTypes().FirstOrDefault(t => t.Name == className && baseType.IsAssignableFrom(t));
        return found ?? baseType;
    }

    public static string GetResourcePath(MMAScreen_Type screenType)
    {
        return ResourceScreenPrefix + screenType.ToString().Replace('_', '/');
    }

    public static GameObject AddUIObjectScaled(GameObject prefab, GameObject parent)
    {
        GameObject uiObject = NGUITools.AddChild(parent, prefab);
        // NGUITools.AddChild resets the child's scale to one, so the prefab's own scale is copied
        // back.
        uiObject.transform.localScale = prefab.transform.localScale;
        return uiObject;
    }

    public Vector2Int GetUISizes()
    {
        UIRoot root = Singleton<LoadingManager>.Instance.uiRoot;
        return new Vector2Int(root.manualWidth, root.manualHeight);
    }

    public TitleWithCross GetCurrentTitleWithCross()
    {
        return CurrentTitleWithCross;
    }

    public void OpenMainScreen(Action onOpened = null, bool instant = false)
    {
        // The panel is destroyed first. With closeAll and no openPrevious, NewBundle then closes
        // and removes every bundle, so Main is left alone in the list.
        CloseCurrentNavigationPanel(true, false);
        OpenNewBundleScreen(MMAScreen_Type.Main, true, false, false, true);
        if (onOpened != null) onOpened();
    }

    // closeCurrent closes the current bundle, closeAll every bundle: hidden and kept to come back to when openPrevious,
    // else destroyed; startsOpened false only loads the screen (it opens later).
    public MMAScreen OpenNewBundleScreen(MMAScreen_Type screenType, bool closeCurrent = true, bool addToBundle = false, bool openPrevious = false, bool closeAll = false, bool startsOpened = true, bool isForward = true)
    {
        // A screen added to the bundle keeps the current one to come back to, as openPrevious does.
        MMABundleScreens bundle = NewBundle(screenType.ToString(), closeCurrent, openPrevious || addToBundle, closeAll);
        // The bundle is named after the screen type, and the caller gets the screen that
        // AddBundleScreens makes.
        MMAScreen screen = bundle.AddBundleScreens(new[] { screenType }, startsOpened, true, false, null);
        Zadzen.Logger.Log.i("[ScreensManager] Opened " + screenType);
        return screen;
    }

    public MMAScreen OpenNewBundleScreens(MMAScreen_Type[] screenTypes, bool shouldOpen, bool shouldAnimate, bool closeCurrent, bool openPrevious, Action<MMAScreen> initCallback = null, bool initAll = false)
    {
        // screenTypes must not be empty, as its first type names the bundle. closeAll is always
        // false on this path.
        MMABundleScreens bundle = NewBundle(screenTypes[0] + "Bundle", closeCurrent, openPrevious, false);
        return bundle.AddBundleScreens(screenTypes, shouldOpen, shouldAnimate, initAll, initCallback);
    }

    private MMABundleScreens NewBundle(string bundleName, bool closeCurrent, bool openPrevious, bool closeAll)
    {
        MMABundleScreens current = CurrentBundleScreens;
        // There are four cases. closeAll with openPrevious hides every active bundle and keeps it
        // in the list. closeAll alone closes and removes them all. closeCurrent touches only the
        // current one. With none of these, nothing closes and the new bundle stacks over the old.
        if (closeAll && openPrevious)
        {
            bundles.FindAll(b => b.gameObject.activeSelf).ForEach(b => b.CloseOnReturn(false));
        }
        else if (closeAll)
        {
            CloseAllScreens(true);
        }
        else if (closeCurrent && current != null)
        {
            // Removed only when it will be destroyed. A bundle kept for back stays just below the
            // new one, where PrevBundleScreens finds it.
            if (!openPrevious) bundles.Remove(current);
            current.CloseOnReturn(!openPrevious);
        }

        MMABundleScreens bundle = AddUIObjectScaled(Resources.Load<GameObject>(BundlePrefabPath), UIRoot).GetComponent<MMABundleScreens>();
        bundle.Init(bundleName, true);
        bundle.OnScreenOpened += ScreenOpened;
        bundle.OnScreenClosed += ScreenClosed;
        // Lets a bundle that is destroyed later leave the list. One that is only hidden (destroyed
        // false) stays in it.
        bundle.BundleClosedCallback = BundleClosed;
        bundles.Add(bundle);
        return bundle;
    }

    private void ScreenOpened(MMAScreen screen)
    {
        if (OnScreenOpened != null) OnScreenOpened(screen);
    }

    private void ScreenClosed(MMAScreen screen)
    {
        if (OnScreenClosed != null) OnScreenClosed(screen);
    }

    private void BundleClosed(MMABundleScreens bundle, bool destroyed)
    {
        if (destroyed) bundles.Remove(bundle);
    }

    public MMABundleScreens PrevBundleScreens()
    {
        // With one bundle or none, there is nothing to go back to.
        return bundles.Count > 1 ? bundles[bundles.Count - 2] : null;
    }

    // Back: the current bundle closes and the one before it shows again.
    public MMAScreen OpenPreviousBundleScreen(bool shouldAnimate = true)
    {
        MMABundleScreens previous = PrevBundleScreens();
        if (previous == null)
        {
            // Nothing closes, so back on a lone bundle, such as Main after OpenMainScreen, keeps
            // the current screen.
            return CurrentScreen;
        }
        // Closing first makes previous the last bundle, so CurrentScreen read after ReturnTo is
        // its screen.
        CloseCurrentBundleScreens();
        previous.ReturnTo();
        return CurrentScreen;
    }

    public void CloseCurrentBundleScreens()
    {
        MMABundleScreens current = CurrentBundleScreens;
        if (current != null)
        {
            // Taken out before closing, so the loop in CloseAllScreens shrinks the list on each
            // pass whatever the bundle does on close.
            bundles.Remove(current);
            current.CloseOnReturn(true);
        }
    }

    public void CloseAllScreens(bool destroy = true, bool closeNavigationPanel = false, bool close_jumpmask = false)
    {
        while (bundles.Count > 0)
        {
            CloseCurrentBundleScreens();
        }
        if (closeNavigationPanel)
        {
            CloseCurrentNavigationPanel(destroy, false);
        }
    }

    // The navigation panel of the type, opened anew when forceNew or another type stands.
    public NavigationPanel OpenNewNavigationPanel(MMANavigationPanel_Type panelType, bool forceNew = false)
    {
        // Comparing the panel's class name with the enum name matches how Awake registers panel
        // classes. An open panel of the asked type is reused and only shown again.
        if (CurrentNavigationPanel == null || forceNew || CurrentNavigationPanel.GetType().Name != panelType.ToString())
        {
            // The old panel is destroyed before the new one loads, so the old one is not left
            // behind when the reference is replaced.
            CloseCurrentNavigationPanel(true, false);
            GameObject prefab = Resources.Load<GameObject>(NavigationPanelPrefix + panelType);
            CurrentNavigationPanel = AddUIObjectScaled(prefab, UIRoot).GetComponent<NavigationPanel>();
        }
        CurrentNavigationPanel.Open();
        return CurrentNavigationPanel;
    }

    public void OpenCurrentNavigationPanel()
    {
        if (CurrentNavigationPanel != null)
        {
            CurrentNavigationPanel.Open();
        }
    }

    public void CloseCurrentNavigationPanel(bool destroy, bool shouldAnimate)
    {
        if (CurrentNavigationPanel == null)
        {
            return;
        }
        NavigationPanel panel = CurrentNavigationPanel;
        if (destroy)
        {
            // The reference is dropped only on destroy. A hidden panel stays current, and
            // OpenCurrentNavigationPanel or OpenNewNavigationPanel can show it again.
            CurrentNavigationPanel = null;
        }
        panel.Close(destroy);
    }

    // As the settings' help button asks for it: the panel shows without animation here, so shouldAnimate changes nothing.
    public NavigationPanel OpenNewNavigationPanel(MMANavigationPanel_Type panelType, bool forceNew, bool shouldAnimate)
    {
        return OpenNewNavigationPanel(panelType, forceNew);
    }
}
