/*
 * Shows a single loading screen that survives scene loads. It is created on demand from a
 * Resources prefab under the loading UI root and keeps showing until LoadingManager reports that
 * loading is done. Static callers add to a shared step counter that drives the progress bar and
 * set the status text. They do nothing while no instance exists, except StartLoadingCoroutine,
 * which creates one. Update also shows network latency once the round trip first goes over a
 * threshold.
 */
using System;

using Common.Models.StorageModels.GridStorageItems;
using Common.Constants;

using UniRx;

using UnityEngine;

using Zadzen.Logger;
public class Splash : MonoBehaviour
{
    delegate string getSplashText();
    private static Splash _instance;

    [SerializeField]
    private UIProgressBar progressBar;

    [SerializeField]
    private UILabel status;

    [SerializeField]
    private UILabel currentGym;

    [SerializeField]
    private UIPopupList _options;

    [SerializeField]
    private UILabel tipLabel;
    [SerializeField]
    private UILabel versionLabel;
    [SerializeField]
    private UIWidget content;

    [SerializeField]
    private UILabel latency;
    [SerializeField]
    private UIWidget latencyWidget;
    /// <summary>
    /// Latency text is blended from grey to red as the round trip goes from 0 to maxBadLatency. For
    /// example, 450 ms gives t = 0.75, and 600 ms or more is fully red because Color.Lerp clamps t.
    /// </summary>
    private Color minLatencyText = new Color(0.45f, 0.45f, 0.45f);
    private Color maxLatencyText = new Color(0.95f, 0.15f, 0.15f);
    /// <summary>
    /// Round-trip time in ms above which the latency display is turned on; it then stays on until
    /// Init runs again.
    /// </summary>
    private int latencyToShow = 320;
    private float maxBadLatency = 600;

    private bool inited;
    private bool badLatency = false;
    private int photonLatency = 0;

    /// <summary>
    /// Counts loading steps rather than a fraction, and Update divides it by ten.
    /// </summary>
    private static float loadingProgress = 0f;

    private static Splash Instance
    {
        get
        {
            // Accessing Instance without a splash creates one from the prefab, unlike the static
            // helpers, which first check _instance.
            if (_instance == null)
            {
                LoadSplashScreen();
            }
            return _instance;
        }
    }

    protected void Awake()
    {
        // The first splash to wake up is kept, and any later copy destroys itself before it
        // reaches DontDestroyOnLoad.
        if (_instance == null)
        {
            //keep the only instance around between scene loads.
            _instance = this;
        }
        else if (_instance != this)
        {
            //if another exist, destroy it. There can be only one COP!
            Destroy(gameObject);
            Log.e("[Splash] Found another instance, destroying gameobject");
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    private static void LoadSplashScreen()
    {
        GameObject splashPrefab = Resources.Load<GameObject>("GUI/Screens/Splash");
        _instance = NGUITools.AddChild(Singleton<LoadingManager>.Instance.uiRoot.gameObject, splashPrefab).GetComponent<Splash>();
        DontDestroyOnLoad(_instance.gameObject);
    }

    protected void Start()
    {
        //Random tip
        int random = UnityEngine.Random.Range(1, 17);//16 random tips
        // Random.Range with int bounds excludes the maximum, so the key ends in 1 to 16.
        string localKey = "Tips/splash_" + random;

        tipLabel.text = I2.Loc.ScriptLocalization.Screens_Splash.splash_tip + I2.Loc.ScriptLocalization.Get(localKey);
        versionLabel.text = VersionConstants.DisplayVersion;
    }

    public static void StartLoadingCoroutine()
    {
        // A second call while a splash is already running would subscribe again and reset
        // progress, so it returns early.
        if (_instance != null && _instance.inited)
            return;

        Instance.Init();
    }
    private void Init()
    {
        loadingProgress = 0f;

        //destroy if done loading
        Singleton<LoadingManager>.Instance.DoneLoading.Where(val => val).Subscribe(
            val => {
                status.GetComponent<UITweener>().enabled = false;
                Destroy(Instance.gameObject);

                Singleton<PopupSystem>.Instance.HideAll();
                Singleton<PopupSystem>.Instance.HideConnectionLostPopup();

                //DebugXD, checking if the player isn't on a tutorial.
                if (!Singleton<TutorialManager>.Instance.isTutorial)//if you've already done the tutorial
                {
                    // Opens the main screen only outside the tutorial and only when a current gym
                    // exists.
                    if (Singleton<GymDesignManager>.Instance.CurrentGym != null)
                        Singleton<ScreensManager>.Instance.OpenMainScreen();
                }
            }).AddTo(Instance);
        if (!Singleton<LoadingManager>.Instance.DoneLoading.Value)
            Singleton<PopupSystem>.Instance.HideAll(false);
        Singleton<ScreensManager>.Instance.CloseAllScreens(false);

        Instance.inited = true;
        badLatency = false;
        latencyWidget.gameObject.SetActive(false);
    }

    void Update()
    {
        // Ten steps fill the bar; for example, a progress of 5 shows as 0.5.
        progressBar.value = loadingProgress * .1f;

        photonLatency = PhotonNetwork.networkingPeer.RoundTripTime;
        // Once set, the flag is not cleared here, so the display stays on even if latency
        // improves.
        if (photonLatency > latencyToShow)
            badLatency = true;

        if(badLatency)
        {
            latencyWidget.gameObject.SetActive(true);
            latency.text = photonLatency.ToString();
            latency.color = Color.Lerp(minLatencyText, maxLatencyText, photonLatency / maxBadLatency);
        }
    }

    public static void ChangeStatusText(string localizedText, int updateProgress = 1, bool overWrite = false)
    {
        if (_instance == null)
            return;

        if (!overWrite)
            loadingProgress += updateProgress;
        else
            loadingProgress = updateProgress;

        Instance.status.text = localizedText;
    }

    public static void StartBlinking()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.status.GetComponent<UITweener>().enabled = true;
    }

    public static void StopBlinking()
    {
        if (_instance == null)
        {
            return;
        }

        // The blink tween may have stopped mid-fade, so alpha is set back to 1 before the tween is
        // turned off.
        _instance.status.GetComponent<UILabel>().color = new Color(_instance.status.GetComponent<UILabel>().color.r,
                                                                   _instance.status.GetComponent<UILabel>().color.g,
                                                                   _instance.status.GetComponent<UILabel>().color.b,
                                                                   1f);
        _instance.status.GetComponent<UITweener>().enabled = false;
    }

    public void ReportClicked()
    {
        // Opens an external page in the device browser.
        Application.OpenURL("http://connectionissues.example/");
    }
}
