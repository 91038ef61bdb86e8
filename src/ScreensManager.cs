using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the game's screens: a screen is its prefab under "GUI/Screens/" (the type's parts as folders)
/// with its screen component, put under the UI root.
/// </summary>
public class ScreensManager : Singleton<ScreensManager>
{
    private const string ResourceScreenPrefix = "GUI/Screens/";

    private static readonly Dictionary<MMAScreen_Type, Type> screenComponents = new Dictionary<MMAScreen_Type, Type>
    {
        { MMAScreen_Type.Main, typeof(MainScreen) },
        { MMAScreen_Type.Social_Maintenance, typeof(MaintenanceScreen) },
        { MMAScreen_Type.Fight_Gym_Fight, typeof(GymVsGymFight) }
    };

    private readonly List<MMAScreen> openScreens = new List<MMAScreen>();

    public event MMAScreen.ScreenDelegate OnScreenOpened;
    public event MMAScreen.ScreenDelegate OnScreenClosed;

    public MMAScreen CurrentScreen
    {
        get { return openScreens.Count > 0 ? openScreens[openScreens.Count - 1] : null; }
    }

    public void OpenMainScreen()
    {
        OpenNewBundleScreen(MMAScreen_Type.Main, true, false, false, true);
    }

    public MMAScreen OpenNewBundleScreen(MMAScreen_Type screenType, bool closeCurrent = true, bool addToBundle = false, bool openPrevious = false, bool closeAll = false)
    {
        if (closeAll)
        {
            CloseAllScreens(true);
        }
        else if (closeCurrent && CurrentScreen != null)
        {
            CloseScreen(CurrentScreen, true);
        }
        GameObject prefab = Resources.Load<GameObject>(ResourceScreenPrefix + screenType.ToString().Replace('_', '/'));
        GameObject screenObject = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject, prefab);
        Type component;
        if (!screenComponents.TryGetValue(screenType, out component))
        {
            component = typeof(MMAScreen);
        }
        MMAScreen screen = (MMAScreen)(screenObject.GetComponent(component) ?? screenObject.AddComponent(component));
        screen.ScreenType = screenType;
        screen.Init();
        screen.Open();
        openScreens.Add(screen);
        Zadzen.Logger.Log.i("[ScreensManager] Opened " + screenType);
        if (OnScreenOpened != null) OnScreenOpened(screen);
        return screen;
    }

    public void CloseAllScreens(bool destroy, bool closeNavigationPanel = false)
    {
        while (openScreens.Count > 0)
        {
            CloseScreen(CurrentScreen, destroy);
        }
    }

    private void CloseScreen(MMAScreen screen, bool destroy)
    {
        openScreens.Remove(screen);
        screen.Close();
        if (destroy)
        {
            Destroy(screen.gameObject);
        }
        if (OnScreenClosed != null) OnScreenClosed(screen);
    }
}
