/*
 * Shows a set of screens side by side in one container that the user can swipe between, each
 * loaded from a prefab under GUI/Screens/. AddBundleScreens creates the first screen. When there
 * is more than one type, it also adds an NGUI scroll view, a grid and a center-on-child component,
 * and the touch handlers drive these. OnChildCenter maps the centered object back through ScreenN
 * to CurrentScreenIndex, then updates the indicator and the change callback. Later screens are
 * created all at once with initAll, or one ahead on each touch. The close methods count
 * ScreensLeftToHide down as screens report hiding, and the bundle deactivates at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.User;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zadzen.Logger;

public class MMABundleScreens : MonoBehaviour
{
    private const string ResourceScreenPrefix = "GUI/Screens/";

    [SerializeField]
    private GameObject BundleContent;
    [SerializeField]
    private IndicatorGrid IndicatorGrid;
    /// <summary>
    /// Passed to UICenterOnChild.nextPageThreshold in AddScrollView. It is not serialized, so it
    /// stays 50 unless code changes it.
    /// </summary>
    private float PageThreshold = 50f;
    [SerializeField]
    private List<MMAScreen> Screens = new List<MMAScreen>();

    /// <summary>
    /// Set to Screens.Count by CloseOnReturn and CloseAllScreens, then decremented once per hidden
    /// screen in ScreenFinishedHiding.
    /// </summary>
    private int ScreensLeftToHide;
    private UIScrollView screensScrollView;
    private UIGrid ScreensGrid;

    /// <summary>
    /// Indexes Screens, not ScreensInBundle. OnChildCenter sets it from ScreenN, so each screen's
    /// list position must equal its ScreenN.
    /// </summary>
    private int CurrentScreenIndex;
    private int ScreensCount;
    /// <summary>
    /// The full planned list of types. It can be longer than Screens while later pages have not
    /// been created yet.
    /// </summary>
    private MMAScreen_Type[] ScreensInBundle;

    private Vector2 TouchBeginPosition;
    private bool isSlidable;

    private Action<MMAScreen> ScreenCreatedCallback;

    public UIScrollView ScreensScrollView { get { return screensScrollView; } }
    public List<MMAScreen> ScreensAll { get { return Screens; } }
    public Action<MMAScreen> ScreenChangedCallback { get; set; }
    public Action<MMABundleScreens, bool> BundleClosedCallback { get; set; }

    [SerializeField]
    private GameObject background;

    public GameObject Background
    {
        get { return background; }
    }

    public event MMAScreen.ScreenDelegate OnScreenClosed;
    public event MMAScreen.ScreenDelegate OnScreenOpened;

    /// <summary>
    /// Clears Screens, so call it before AddBundleScreens. The background is sized to the UI size
    /// plus 6 units of width and anchored to the UI root.
    /// </summary>
    public void Init(string bundleName, bool _bg)
    {
        background.SetActive(_bg);

        Screens.Clear();
        gameObject.name = bundleName;

        IndicatorGrid.Init();

        // set background size
        background.GetComponent<UIWidget>().width = Singleton<ScreensManager>.Instance.GetUISizes().x + 6;
        background.GetComponent<UIWidget>().height = Singleton<ScreensManager>.Instance.GetUISizes().y;
        background.GetComponent<UIWidget>().SetAnchor(Singleton<ScreensManager>.Instance.UIRoot);
    }

    public MMAScreen CurrentScreen
    {
        // Returns null when the index points past the screens created so far.
        get { return CurrentScreenIndex < Screens.Count ? Screens[CurrentScreenIndex] : null; }
    }

    /// <summary>
    /// Instantiates the prefab under BundleContent. The tweens are replaced before the screen's
    /// Init runs, and the bundle's open and finished-hiding handlers are registered last.
    /// </summary>
    private MMAScreen LoadScreen(MMAScreen_Type screen)
    {
        GameObject prefab = Resources.Load<GameObject>(GetResourcePath(screen));
        GameObject screenObject = ScreensManager.AddUIObjectScaled(prefab.gameObject, BundleContent);

        MMAScreen mmaScreen = screenObject.GetComponent<MMAScreen>();

        mmaScreen.ScreenType = screen;

        SetTweensFromNavigationPanel(mmaScreen);

        mmaScreen.Init();

        mmaScreen.SetBundle(this, ScreenOpened, ScreenFinishedHiding);

        return mmaScreen;
    }

    /// <summary>
    /// Replaces the screen's own show and hide tweens with copies of the current navigation panel's
    /// tweens, where those exist. Without a navigation panel, the screen keeps its own tweens.
    /// </summary>
    private void SetTweensFromNavigationPanel(MMAScreen theScreen)
    {
        if (Singleton<ScreensManager>.Instance.CurrentNavigationPanel != null)
        {
            if (Singleton<ScreensManager>.Instance.CurrentNavigationPanel.ShowAnimationTweener != null)
            {
                if (theScreen.ShowAnimationTweener != null)
                {
                    // DestroyImmediate removes the old component at once, so the screen never
                    // holds two tweens for the same role.
                    DestroyImmediate(theScreen.ShowAnimationTweener);
                }

                theScreen.ShowAnimationTweener = AddNewTweener(Singleton<ScreensManager>.Instance.CurrentNavigationPanel.ShowAnimationTweener, theScreen);
                theScreen.ShowAnimationTweener.enabled = false;
            }

            if (Singleton<ScreensManager>.Instance.CurrentNavigationPanel.HideAnimationTweener != null)
            {
                if (theScreen.HideAnimationTweener != null)
                {
                    DestroyImmediate(theScreen.HideAnimationTweener);
                }

                theScreen.HideAnimationTweener = AddNewTweener(Singleton<ScreensManager>.Instance.CurrentNavigationPanel.HideAnimationTweener, theScreen);
                theScreen.HideAnimationTweener.enabled = false;
            }
        }
    }

    /// <summary>
    /// Copies only from, to, curve and duration; every other tween setting keeps the new
    /// component's defaults. The copy is added disabled so it does not start playing on its own.
    /// </summary>
    private TweenPosition AddNewTweener(TweenPosition fromTweener, MMAScreen toScreen)
    {
        TweenPosition newTweenerPosition = toScreen.gameObject.AddComponent<TweenPosition>();
        newTweenerPosition.from = fromTweener.from;
        newTweenerPosition.to = fromTweener.to;
        newTweenerPosition.animationCurve = fromTweener.animationCurve;
        newTweenerPosition.duration = fromTweener.duration;
        newTweenerPosition.enabled = false;

        return newTweenerPosition;
    }

    /// <summary>
    /// The enum name is split on underscores into folders. For example, Fighter_Skills splits into
    /// Fighter and Skills, builds GUI/Screens/Fighter/Skills/, and the trailing slash is then
    /// removed.
    /// </summary>
    private string GetResourcePath(MMAScreen_Type screen)
    {
        string[] subStrings = screen.ToString().Split('_');

        string screenPath = ResourceScreenPrefix;
        foreach (string part in subStrings)
        {
            screenPath += part;
            screenPath += "/";
        }

        screenPath = screenPath.Remove(screenPath.Length - 1);

        return screenPath;
    }

    /// <summary>
    /// Scrolling has no momentum and no smooth drag start. The clip region and each grid cell are
    /// one UI screen in size, and the cell is widened by NGUITools.ScreenCap.x when specialAspect
    /// is set. Center-on-child snaps to a page with spring strength 12.
    /// </summary>
    private void AddScrollView()
    {
        screensScrollView = BundleContent.AddComponent<UIScrollView>();
        screensScrollView.momentumAmount = 0.0f;
        screensScrollView.smoothDragStart = false;
        screensScrollView.onStoppedMoving += ScreensScrollStoppedMoving;

        BundleContent.GetComponent<UIPanel>().baseClipRegion = new Vector4(0.0f, 0.0f,
            (Singleton<ScreensManager>.Instance.GetUISizes().x), Singleton<ScreensManager>.Instance.GetUISizes().y);

        ScreensGrid = BundleContent.AddComponent<UIGrid>();
        ScreensGrid.cellWidth = NGUITools.specialAspect ? Singleton<ScreensManager>.Instance.GetUISizes().x + NGUITools.ScreenCap.x :
            Singleton<ScreensManager>.Instance.GetUISizes().x;
        ScreensGrid.cellHeight = Singleton<ScreensManager>.Instance.GetUISizes().y;
        ScreensGrid.sorting = UIGrid.Sorting.Custom;

        UICenterOnChild centerOnChild = BundleContent.AddComponent<UICenterOnChild>();
        centerOnChild.nextPageThreshold = PageThreshold;
        centerOnChild.springStrength = 12f;
        centerOnChild.onCenter = OnChildCenter;

        ScreensGrid.enabled = true;

        isSlidable = true;
    }

    /// <summary>
    /// Binds to a grid and scroll view already on BundleContent, and allows sliding only when both
    /// exist. It expects a UICenterOnChild alongside the scroll view. ScreensInBundle is rebuilt
    /// from the screens present, so OpenNextBundleScreen will not create more.
    /// </summary>
    public void InitScroll()
    {
        ScreensGrid = BundleContent.GetComponent<UIGrid>();
        screensScrollView = BundleContent.GetComponent<UIScrollView>();
        isSlidable = ScreensGrid != null && screensScrollView != null;

        if (screensScrollView != null)
        {
            screensScrollView.onStoppedMoving += ScreensScrollStoppedMoving;

            UICenterOnChild centerOnChild = BundleContent.GetComponent<UICenterOnChild>();
            centerOnChild.onCenter = OnChildCenter;
        }

        ScreensInBundle = new MMAScreen_Type[Screens.Count];

        for (int IX = 0; IX < Screens.Count; ++IX)
        {
            ScreensInBundle[IX] = Screens[IX].ScreenType;
        }
    }

    #region Public Methods

    /// <summary>
    /// Once the scroll settles, only the centered screen stays shown and its neighbours are culled
    /// again.
    /// </summary>
    void ScreensScrollStoppedMoving()
    {
        DisableScreens(CurrentScreenIndex, false);
    }

    public void OnTouchMove(Vector2 position)
    {
        if (!isSlidable)
        {
            return;
        }

        UICamera.current.ProcessTouches();

        screensScrollView.Drag();
    }

    /// <summary>
    /// The grid is repositioned first so drag starts from aligned pages. The next page is then
    /// created if needed, and the screens' inner scrolls are locked so a swipe does not also scroll
    /// their content. Culling is widened to the neighbours so adjacent pages are visible while
    /// dragging.
    /// </summary>
    public void OnTouchBegin(Vector2 position)
    {
        if (!isSlidable)
        {
            return;
        }

        ScreensGrid.enabled = true;
        ScreensGrid.Reposition();

        TouchBeginPosition = position;


        UICamera.current.ProcessTouches();

        screensScrollView.Press(true);
        
        OpenNextBundleScreen(false);
        LockScrolls();

        screensScrollView.ResetLastPosition();

        DisableScreens(CurrentScreenIndex, true);
    }

    public void OnTouchEnd(Vector2 position)
    {
        if (!isSlidable)
        {
            return;
        }

        UICamera.current.ProcessTouches();

        // Overwrites the touch's total movement with the distance from the recorded start. The
        // page-threshold check on release then measures the whole swipe: a 60-unit swipe passes
        // the 50 threshold, while a 40-unit swipe snaps back.
        UICamera.currentTouch.totalDelta = position - TouchBeginPosition;

        screensScrollView.Press(false);

        UICamera.current.UnProcessTouches();

        UnlockScrolls();

        ScreensGrid.enabled = true;
        ScreensGrid.Reposition();
    }

    /// <summary>
    /// For example, with index 2 and checkNeighbours true, screens 1, 2 and 3 are shown and all
    /// others culled. With checkNeighbours false, only screen 2 is shown. Indexes past either end
    /// simply match nothing.
    /// </summary>
    private void DisableScreens(int currentScreenIndex, bool checkNeighbours)
    {
        for (int IX = 0; IX < Screens.Count; IX++)
        {
            if (IX == currentScreenIndex || (checkNeighbours &&
                (currentScreenIndex - 1 == IX || currentScreenIndex + 1 == IX)))
            {
                Screens[IX].CullShow();
            }
            else
            {
                Screens[IX].CullHide();
            }
        }
    }

    /// <summary>
    /// screenTypes must be non-empty because element 0 is created unconditionally. Scrolling and
    /// indicators are set up only for two or more types. The first screen is not passed to
    /// initCallback; only screens created through OpenBundleScreen are.
    /// </summary>
    public MMAScreen AddBundleScreens(MMAScreen_Type[] screenTypes, bool shouldOpen, bool shouldAnimate, bool initAll, Action<MMAScreen> initCallback)
    {
        ScreenCreatedCallback = initCallback;

        CurrentScreenIndex = 0;
        ScreensInBundle = screenTypes;

        if (screenTypes.Length > 1)
        {
            AddScrollView();

            IndicatorGrid.SetIndicators(ScreensInBundle.Length);
        }

        MMAScreen firstScreen = CreateNewScreen(screenTypes[0], shouldOpen, shouldAnimate, 0);
        
        if (initAll)
        {
            for (int i = 1; i < screenTypes.Length; i++)
            {
                // Later screens are created unopened, in index order, so their list positions
                // match ScreenN.
                OpenBundleScreen(i, false, shouldAnimate);
            }

            if (ScreensGrid != null)
            {
                ScreensGrid.enabled = true;
            }
        }

        DisableScreens(CurrentScreenIndex, false);

        IndicatorGrid.ResetIndicators(ScreensInBundle.Length);
        
        return firstScreen;
    }

    /// <summary>
    /// The bundle's event subscribers are copied onto the screen at this moment, so handlers added
    /// to the bundle later never reach screens that already exist.
    /// </summary>
    private MMAScreen CreateNewScreen(MMAScreen_Type screenType, bool shouldOpen, bool shouldAnimate, int screenN)
    {
        MMAScreen screen = LoadScreen(screenType);
        screen.ScreenN = screenN;
        screen.OnScreenClosed += OnScreenClosed;
        screen.OnScreenOpened += OnScreenOpened;

        if (shouldOpen)
        {
            screen.Open(shouldAnimate);
        }
        else
        {
            screen.RefreshScreen();
        }

        // Appending here is what keeps list position equal to screenN, so screens must be created
        // in index order.
        Screens.Add(screen);

        return screen;
    }

    /// <summary>
    /// Creates a screen only when the current page is the last one created and more types remain.
    /// For example, with 5 types, 2 created and current index 1, it creates index 2. Otherwise it
    /// returns the current screen.
    /// </summary>
    public MMAScreen OpenNextBundleScreen(bool shouldAnimate)
    {
        if (Screens.Count == ScreensInBundle.Length)
        {
            return Screens[CurrentScreenIndex];
        }

        if (CurrentScreenIndex == Screens.Count - 1)
        {
            return OpenBundleScreen(CurrentScreenIndex + 1, true, shouldAnimate);
        }

        return Screens[CurrentScreenIndex];
    }

    public MMAScreen OpenBundleScreen(int index, bool shouldOpen, bool shouldAnimate)
    {
        MMAScreen screen = CreateNewScreen(ScreensInBundle[index], shouldOpen, shouldAnimate, index);
        // Starts the new screen one UI width to the right; enabling the grid lets it reposition
        // the pages.
        screen.transform.localPosition = new Vector3(Singleton<ScreensManager>.Instance.GetUISizes().x, 0, 0);

        if (ScreenCreatedCallback != null)
        {
            ScreenCreatedCallback(screen);
        }

        ScreensGrid.enabled = true;

        return screen;
    }

    /// <summary>
    /// At index 0 nothing changes. Otherwise the previous already-created screen is opened and
    /// becomes current.
    /// </summary>
    public MMAScreen OpenPreviousBundleScreen(bool shouldAnimate)
    {
        if (CurrentScreenIndex == 0)
        {
            return Screens[CurrentScreenIndex];
        }

        CurrentScreenIndex--;
        Screens[CurrentScreenIndex].Open(shouldAnimate);

        return Screens[CurrentScreenIndex];
    }

    /// <summary>
    /// Each screen reports once when its hide finishes; the bundle closes on the last report.
    /// </summary>
    private void ScreenFinishedHiding(MMAScreen theScreen)
    {
        ScreensLeftToHide = ScreensLeftToHide - 1;

        if (ScreensLeftToHide <= 0)
        {
            Close();
        }
    }

    /// <summary>
    /// Errors from deactivating are swallowed so the callback still runs. False tells the listener
    /// the bundle was not destroyed.
    /// </summary>
    private void Close()
    {
        try
        {
            gameObject.SetActive(false);
        }
        catch { }
        
        if (BundleClosedCallback != null)
        {
            BundleClosedCallback(this, false);
        }
    }

    /// <summary>
    /// Opening any screen reactivates a bundle that was deactivated by Close.
    /// </summary>
    private void ScreenOpened(MMAScreen theScreen)
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The counter is set before the screens close, so their hide reports count down from the full
    /// total. With destroyScreens, the listener hears true before the object is destroyed;
    /// otherwise only the indicators are hidden.
    /// </summary>
    public void CloseOnReturn(bool destroyScreens)
    {
        ScreensLeftToHide = Screens.Count;

        foreach (var screen in Screens)
        {
            screen.Close();
        }

        if (destroyScreens)
        {
            if (BundleClosedCallback != null)
            {
                BundleClosedCallback(this, true);
            }

            try
            {
                Destroy(gameObject);
            }
            catch { }
        }
        else
        {
            IndicatorGrid.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same counting as CloseOnReturn, but it always hides the indicators, and only when
    /// IndicatorGrid is set.
    /// </summary>
    public void CloseAllScreens(bool destroy)
    {
        ScreensLeftToHide = Screens.Count;

        foreach (var screen in Screens)
        {
            screen.Close();
        }

        if (IndicatorGrid != null)
        {
            IndicatorGrid.gameObject.SetActive(false);
        }

        if (destroy)
        {
            if (BundleClosedCallback != null)
            {
                BundleClosedCallback(this, true);
            }

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Non-current screens return first, in reverse order, and the current screen returns last. It
    /// receives true only when it is the only screen, and indicators show only for two or more
    /// screens.
    /// </summary>
    public void ReturnTo()
    {
        gameObject.SetActive(true);
        
        for (int i = Screens.Count - 1; i >= 0; i--)
        {
            if (i != CurrentScreenIndex && Screens[i] != null)
            {
                Screens[i].ReturnTo(false);
            }
        }

        if (Screens[CurrentScreenIndex] != null)
        {
            Screens[CurrentScreenIndex].ReturnTo(Screens.Count == 1);
        }

        if (IndicatorGrid != null)
        {
            IndicatorGrid.gameObject.SetActive(Screens.Count > 1);
        }

        if (ScreensGrid != null)
        {
            ScreensGrid.enabled = true;
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Disables every inner scroll component on all screens, skipping null entries.
    /// </summary>
    private void LockScrolls()
    {
        foreach (var screen in Screens)
        {
            if (screen != null && screen.ScreenScrolls != null)
            {
                foreach (var screenScroll in screen.ScreenScrolls)
                {
                    if (screenScroll != null)
                    {
                        screenScroll.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls SlideDone on each screen and re-enables its inner scrolls after a swipe ends.
    /// </summary>
    private void UnlockScrolls()
    {
        foreach (var screen in Screens)
        {
            screen.SlideDone();

            if (screen != null && screen.ScreenScrolls != null)
            {
                foreach (var screenScroll in screen.ScreenScrolls)
                {
                    if (screenScroll != null)
                    {
                        screenScroll.enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skips a null center silently and logs a missing screen component. Otherwise it plays the
    /// swipe sound, takes the index from ScreenN, then notifies, refreshes and moves the indicator
    /// in that order.
    /// </summary>
    private void OnChildCenter(GameObject centeredObject)
    {
        if (centeredObject == null)
        {
            return;
        }

        MMAScreen centeredScreen = centeredObject.GetComponent<MMAScreen>();
        if (centeredScreen == null)
        {
            Log.e("[MMABundleScreens] Can't find the center MMA screen");
            return;
        }
        
        Singleton<AudioManager>.Instance.UIPlayOneShot(UIOneShots.SWIPE);

        CurrentScreenIndex = centeredScreen.ScreenN;

        if (ScreenChangedCallback != null)
        {
            ScreenChangedCallback(Screens[CurrentScreenIndex]);
        }

        Screens[CurrentScreenIndex].RefreshScreen();

        IndicatorGrid.UpdateIndicator(CurrentScreenIndex);
    }
    #endregion

    [SerializeField] private UILabel countdownLabel;
    [SerializeField] private GameObject countdownObject;
    private float countdownTime;

    /// <summary>
    /// Shows the countdown object until the count runs out.
    /// </summary>
    public void ActivateCountdown(float startTime)
    {
        countdownTime = startTime;
        StartCoroutine(CountdownCoroutine());
    }

    /// <summary>
    /// The label shows the rounded value and then drops by one each second. For example, starting
    /// at 3.4 it shows 3, 2, 1 and 0, then stops at -0.6 and hides the object.
    /// </summary>
    private IEnumerator CountdownCoroutine()
    {
        countdownObject.SetActive(true);
        while (countdownTime > 0f)
        {
            countdownLabel.text = Mathf.RoundToInt(countdownTime).ToString();
            countdownTime--;
            
            yield return new WaitForSeconds(1f);
        }
        countdownObject.SetActive(false);
        yield break;
    }
}
