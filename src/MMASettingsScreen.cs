/*
 * Runs a settings screen with audio toggles, a graphics quality slider, language selection,
 * Facebook and game-service account linking, and a few utility actions. Init fills the labels, the
 * quality slider and the language dropdown from GameManager, AccountState and the localization
 * helpers, then calls RefreshScreen. The account buttons go through Login, Logout or LogoutLocal,
 * which call CredentialsManager and report back through callbacks; those callbacks set fbConnected
 * or gameServiceLoggedIn and recolor the buttons. A login that finds a different user id opens
 * ChooseProgressScreen, and any reload goes through Reauthenticate, which queues this screen to
 * reopen once loading finishes. The slider's quality is written to GameManager only in Close, and
 * only if it changed since Init.
 */
using Common.Operations.RequestAndResponse;
using Common.Types;
using Common.Utils;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zadzen.Logger;
using Zadzen.Operations.CustomOperations;

public class MMASettingsScreen : MMAScreen
{
    [SerializeField]
    private GameObject linkPopupPrefab;
    [SerializeField]
    private UISprite facebookButton;
    [SerializeField]
    private UITexture profilePicture;
    [SerializeField]
    private UILabel idLabel;
    [SerializeField]
    private UnityEngine.Texture2D defaultProfilePic;
    [SerializeField]
    private UILabel musicLabel;
    [SerializeField]
    private UILabel sfxLabel;
    [SerializeField]
    private UILabel GPGCLabel;
    [SerializeField]
    private UILabel userNameLabel;
    [SerializeField]
    private UILabel versionLabel;
    [SerializeField]
    private DropDownGrid languageDropdown;
    [SerializeField]
    private UILabel languageLabel;
    [SerializeField]
    private UILabel loginTypeLabel;
    [SerializeField]
    private UIWidget languageParent;
    [SerializeField]
    private AnimatedButton helpButton;
    /// <summary>
    /// True when the music label shows on; set from the stored mute flag in Start and flipped by
    /// OnMusic each time AudioManager.OnMusic is called, so it is never re-read from AudioManager.
    /// </summary>
    private bool musicLatch;
    private bool sfxLatch;
    /// <summary>
    /// Kept in step with the Facebook button by TriedLoggingInFB; FacebookClicked reads it to
    /// choose between logging in and logging out.
    /// </summary>
    private bool fbConnected;
    [SerializeField]
    private UISlider qualitySlider;
    /// <summary>
    /// QualitySettingLevels value cast to int by OnQuality; startQualitySettings is the snapshot
    /// taken in Init, so Close can tell whether the player changed it.
    /// </summary>
    private int currentQualitySettings;
    private int startQualitySettings;
    [SerializeField]
    private UILabel gamePlayButtonLabel;
    [SerializeField]
    private UISprite gamePlayButton;
    /// <summary>
    /// Set only through SetGameServiceState; OnServiceSignIn reads it to choose between login and
    /// logout.
    /// </summary>
    private bool gameServiceLoggedIn;
    /// <summary>
    /// Maps each dropdown key to the language name that LanguageChanged passes to
    /// LocalizationHelper.SetLanguage.
    /// </summary>
    private Dictionary<byte, string> languageDictionary = new Dictionary<byte, string>();
    /// <summary>
    /// Tolerance below each slider stop: a value of 0.96 is above 0.95 and gives HIGH, 0.46 is
    /// above 0.45 and gives MEDIUM, and 0.4 stays LOW.
    /// </summary>
    private float sliderErr = 0.05f;


    public override void Init()
    {
        OnInitFBButton();
        OnInitGamePlayButton();
        this.idLabel.text = AccountState.User.Id.ToString();
        this.userNameLabel.text = AccountState.User.ManagerName.UppercaseFirst();
        // Cleared so that running Init again does not hit duplicate keys in the Add calls below.
        this.languageDictionary.Clear();
        this.GPGCLabel.text = ScriptLocalization.Game_Connection.gpSignin;
        // Maps LOW, MEDIUM and anything else to the slider stops 0, 0.5 and 1.
        this.qualitySlider.value = GameManager.Instance.currentQuality == QualitySettingLevels.LOW ?
            0f :
            GameManager.Instance.currentQuality == QualitySettingLevels.MEDIUM ?
                0.5f :
                1f;
        // Reads the slider back through the same thresholds, so startQualitySettings matches what
        // Close will compare against.
        OnQuality();
        startQualitySettings = currentQualitySettings;
        Dictionary<byte, string> languageOptions = new Dictionary<byte, string>();
        byte languageKey = 1;
        // Copied into a new dictionary so the Remove below only changes this local copy.
        Dictionary<string, string> availableLanguages = new Dictionary<string, string>(LocalizationHelper.GetAvailableLanguages());
        // The current language gets key 0 so it heads the list; the rest get keys from 1 in
        // enumeration order. With three languages, the current one is 0 and the other two are 1
        // and 2. If the current language is not in the list, key 0 is never used.
        if (availableLanguages.ContainsKey(LocalizationManager.CurrentLanguage))
        {
            availableLanguages.Remove(LocalizationManager.CurrentLanguage);
            languageOptions.Add(0, ScriptLocalization.Get("Game/Language/" + LocalizationHelper.GetStorageLanguage(LocalizationManager.CurrentLanguage, false), true, 0, true, false, null, LocalizationManager.CurrentLanguage));
            this.languageDictionary.Add(0, LocalizationManager.CurrentLanguage);
        }
        foreach (KeyValuePair<string, string> current in availableLanguages)
        {
            languageOptions.Add(languageKey, ScriptLocalization.Get("Game/Language/" + LocalizationHelper.GetStorageLanguage(current.Key, false), true, 0, true, false, null, current.Key));
            this.languageDictionary.Add(languageKey, current.Key);
            languageKey += 1;
        }
        this.languageDropdown.Init(languageOptions, this.LanguageChanged);
        this.helpButton.gameObject.SetActive(false);
        this.loginTypeLabel.gameObject.SetActive(false);
        this.RefreshScreen();
        return;
    }

    private void TriedLoggingInFB(bool success)
    {
        if (success)
        {
            ToggleFBButton(true);
            fbConnected = true;
        }
        else
        {
            ToggleFBButton(false);
            fbConnected = false;
        }
    }

    private void Start()
    {
        if (AudioManager.Instance.playerPrefsIsMusicMuted != 0)
        {
            this.musicLabel.text = ScriptLocalization.Game_Common.off;
            this.musicLatch = false;
        }
        else
        {
            this.musicLabel.text = ScriptLocalization.Game_Common.on;
            this.musicLatch = true;
        }
        if (AudioManager.Instance.playerPrefsIsSFXMuted != 0)
        {
            this.sfxLabel.text = ScriptLocalization.Game_Common.off;
            this.sfxLatch = false;
        }
        else
        {
            this.sfxLabel.text = ScriptLocalization.Game_Common.on;
            this.sfxLatch = true;
        }
    }

    /// <summary>
    /// option.Key is one of the keys assigned in Init; it is looked up back to the language name.
    /// </summary>
    private void LanguageChanged(KeyValuePair<byte, string> option, bool changed)
    {
        LocalizationHelper.SetLanguage(this.languageDictionary[option.Key]);
        this.languageLabel.text = option.Value;
    }

    /// <summary>
    /// The audio state and the label flip together, so the label matches AudioManager only as long
    /// as both agreed in Start.
    /// </summary>
    public void OnMusic()
    {
        AudioManager.Instance.OnMusic();
        if (this.musicLatch)
        {
            this.musicLatch = false;
            this.musicLabel.text = ScriptLocalization.Game_Common.off;
        }
        else
        {
            this.musicLatch = true;
            this.musicLabel.text = ScriptLocalization.Game_Common.on;
        }
    }

    public void OnSFX()
    {
        AudioManager.Instance.OnSFX();
        if (this.sfxLatch)
        {
            this.sfxLatch = false;
            this.sfxLabel.text = ScriptLocalization.Game_Common.off;
        }
        else
        {
            this.sfxLatch = true;
            this.sfxLabel.text = ScriptLocalization.Game_Common.on;
        }
    }

    /// <summary>
    /// Defaults to LOW and raises the level only when the slider passes a threshold from sliderErr.
    /// </summary>
    public void OnQuality()
    {
        currentQualitySettings = (int)QualitySettingLevels.LOW;
        if (qualitySlider.value > 1f - sliderErr)
        {
            currentQualitySettings = (int)QualitySettingLevels.HIGH;
        }
        else if (qualitySlider.value > 0.5f - sliderErr)
        {
            currentQualitySettings = (int)QualitySettingLevels.MEDIUM;
        }
    }

    public void OnHelp()
    {
        ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Help_HelpScreen);
        var navPanel = (TitleWithCross)ScreensManager.Instance.OpenNewNavigationPanel(MMANavigationPanel_Type.TitleWithCross, true, false);
        navPanel.SetNoTitleMode();
    }

    private void OnInitFBButton()
    {
        // Facebook counts as connected when it is the active login kind or is only marked as
        // locally logged in.
        TriedLoggingInFB(CredentialsManager.ActiveInfoKind == LoginInfoKind.Facebook || CredentialsManager.IsLocalLoggedIn(LoginInfoKind.Facebook));
    }

    private void ToggleFBButton(bool _loggedIn)
    {
        if (_loggedIn)
        {
            this.facebookButton.color = Color.green;
            // The text goes on the first UILabel found under the button.
            this.facebookButton.GetComponentInChildren<UILabel>().text = ScriptLocalization.Game_Connection.Connected;
        }
        else
        {
            this.facebookButton.color = Color.red;
            this.facebookButton.GetComponentInChildren<UILabel>().text = ScriptLocalization.Game_Connection.Disconnected;
        }
    }

    /// <summary>
    /// There are three cases: not connected runs Login; connected with Facebook as the active kind
    /// runs a full Logout that logs into another account; connected only locally clears the local
    /// flag without switching accounts.
    /// </summary>
    public void FacebookClicked()
    {
        if (!fbConnected)
        {
            Login(LoginInfoKind.Facebook,
                ScriptLocalization.Screens_Popup.game_fbConnectFail,
                loginSuccess =>
                {
                    // A failed login leaves the button and fbConnected as they were.
                    if(loginSuccess)
                        TriedLoggingInFB(true);
                },
                CredentialsManager.ActiveInfoKind == LoginInfoKind.Guest);
        }
        else if (CredentialsManager.ActiveInfoKind == Common.Types.LoginInfoKind.Facebook)
        {
            Logout(Common.Types.LoginInfoKind.Facebook, () => TriedLoggingInFB(false));
        }
        else
        {
            LogoutLocal(Common.Types.LoginInfoKind.Facebook);
            TriedLoggingInFB(false);
        }
    }

    /// <summary>
    /// Uses the same three-way choice as FacebookClicked, applied to
    /// CredentialsManager.GameServiceLoginType.
    /// </summary>
    public void OnServiceSignIn()
    {
        if(!gameServiceLoggedIn)
        {
            Login(CredentialsManager.GameServiceLoginType,
                "Fail",
                loginSuccess =>
                {
                    if(loginSuccess)
                        SetGameServiceState(true);
                }, CredentialsManager.ActiveInfoKind == LoginInfoKind.Guest);
        }
        else if (CredentialsManager.ActiveInfoKind == CredentialsManager.GameServiceLoginType)
        {
            Logout(CredentialsManager.GameServiceLoginType,
                () => SetGameServiceState(false));
        }
        else
        {
            LogoutLocal(CredentialsManager.GameServiceLoginType);
            SetGameServiceState(false);
        }
    }

    /// <summary>
    /// Logs in with infoKind, then compares the account found there with the current user to decide
    /// between syncing progress, switching accounts or asking the player. loginFromGuest means the
    /// active kind was Guest, and in that case success ends in a confirmed reload under the new
    /// kind.
    /// </summary>
    private void Login(LoginInfoKind infoKind, string failMessage, Action<bool> loginResult, bool loginFromGuest)
    {
        // An unavailable provider shows a popup and returns before any login attempt, without
        // calling loginResult.
        if (!CredentialsManager.Get(infoKind).IsAvailable)
        {
            PopupSystem.Instance.ShowMessagePopup(ScriptLocalization.Screens_Settings.authNotAvailable);
            return;
        }

        PopupSystem.Instance.ShowLoadingAnimation();
        CredentialsManager.Login(infoKind, succeed =>
        {
            Log.w("[SettingsScreen] Login result - " + succeed);
            if(succeed)
            {
                Log.w("[SettingsScreen] Getting account info");
                CredentialsManager.GetAccountInfo(CredentialsManager.Get(infoKind), accountInfo =>
                {
                    PopupSystem.Instance.HideLoadingAnimation();
                    // A null accountInfo takes the same path as a matching id.
                    if (accountInfo != null && accountInfo.UserId != AccountState.User.Id)
                    {
                        // There are three choices: keep current progress and sync the new login to
                        // it; switch to the linked account, reload and sync the previous kind on
                        // the next load; or cancel, which reports false.
                        var chooseProgress = (ChooseProgressScreen) ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.ChooseProgressScreen);
                        chooseProgress.Init(() =>
                            {
                                Log.w("[SettingsScreen] Syncing new progress to current account");

                                CredentialsManager.SyncAccount(infoKind,
                                    result =>
                                    {
                                        // When coming from Guest, the active kind is switched and
                                        // the game reloads only after the player confirms the
                                        // popup.
                                        if (loginFromGuest)
                                        {
                                            PopupSystem.Instance.ShowMessagePopup(
                                                ScriptLocalization.Screens_Popup.game_reloadConfirm, () =>
                                                {
                                                    CredentialsManager.ActiveInfoKind = infoKind;
                                                    Reauthenticate(() => { });
                                                });
                                        }

                                        PopupSystem.Instance.HideLoadingAnimation();
                                        if (loginResult != null)
                                            loginResult(result);
                                    });
                            },
                            () =>
                            {
                                Log.w("[SettingsScreen] User ids different, reauth to {0} and syncing to {1}",
                                    infoKind, CredentialsManager.ActiveInfoKind);

                                // The previous kind is captured before ActiveInfoKind is
                                // overwritten so that SetSyncOnNextLoad can still receive it.
                                var prevLoginKind = CredentialsManager.ActiveInfoKind;
                                CredentialsManager.ActiveInfoKind = infoKind;

                                CredentialsManager.SetLocalLoggedIn(infoKind, true);

                                Reauthenticate(() => CredentialsManager.SetSyncOnNextLoad(prevLoginKind));
                            },
                            () =>
                            {
                                if (loginResult != null)
                                    loginResult(false);
                            }, accountInfo);
                    }
                    else
                    {
                        Log.w("[SettingsScreen] Ids are the same, syncing new progress to current account");
                        // From Guest with the same id there is no sync here; loginResult(true) is
                        // reported at once, before the player confirms the reload.
                        if(loginFromGuest)
                        {
                            PopupSystem.Instance.ShowMessagePopup(
                                ScriptLocalization.Screens_Popup.game_reloadConfirm,
                                () =>
                                {
                                    CredentialsManager.ActiveInfoKind = infoKind;
                                    CredentialsManager.SetLocalLoggedIn(infoKind, true);
                                    Reauthenticate(() => { });
                                });
                            PopupSystem.Instance.HideLoadingAnimation();
                            if (loginResult != null)
                                loginResult(true);
                        }
                        else
                        {
                            // Not coming from Guest, the new login is synced into the current
                            // account and the sync result is reported.
                            CredentialsManager.SyncAccount(infoKind,
                            result =>
                            {
                                if (loginResult != null)
                                    loginResult(result);
                            });
                        }
                    }
                }, errorCode => OperationErrorHandler.SimpleMessageShowPopup(errorCode, () =>
                {
                    // An account info error shows its popup and then reports false.
                    if (loginResult != null)
                        loginResult(false);
                }));
            }
            else
            {
                // On a failed login, failMessage is shown and false is reported.
                PopupSystem.Instance.ShowMessagePopup(failMessage);
                if (loginResult != null)
                    loginResult(false);
                PopupSystem.Instance.HideLoadingAnimation();
            }
        });
    }

    /// <summary>
    /// After Connection reauthenticates, queues the reopen of this screen and then starts the
    /// splash reload; onComplete runs after the reload has been started.
    /// </summary>
    private void Reauthenticate(Action onComplete)
    {
        Connection.Instance.Reauthenticate(() =>
        {
            SetOpenSettingsActionOnReload();
            LoadingManager.Instance.SplashReloadGame();
            if (onComplete != null)
                onComplete();
        });
    }

    private void SetOpenSettingsActionOnReload()
    {
        // When loading finishes, popups and screens are closed first so that Settings opens on a
        // clean stack.
        GameManager.Instance.SetFinishLoadAction(() =>
        {
            PopupSystem.Instance.HideAll(false);
            ScreensManager.Instance.CloseAllScreens(true, true);
            ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Settings_Settings);
        });
    }

    /// <summary>
    /// Clears the local flag and calls LogOut with false, without logging into another account or
    /// reloading.
    /// </summary>
    private void LogoutLocal(LoginInfoKind infoKind)
    {
        CredentialsManager.SetLocalLoggedIn(infoKind, false);
        CredentialsManager.LogOut(infoKind, false);
    }

    /// <summary>
    /// After logging out of infoKind, logs into the first kind still stored as locally logged in,
    /// or into Guest when there is none. loggedOut runs once that login returns, whether it
    /// succeeded or not, and before any reload the player confirms.
    /// </summary>
    private void Logout(LoginInfoKind infoKind, Action loggedOut)
    {
        CredentialsManager.LogOut(infoKind);
        CredentialsManager.SetLocalLoggedIn(infoKind, false);

        var firstLoggedIn = CredentialsManager.GetLocalFirstLoggedIn();
        Log.e("First login found - " + firstLoggedIn);
        if (firstLoggedIn == null)
            firstLoggedIn = LoginInfoKind.Guest;

        CredentialsManager.Login(firstLoggedIn.Value, succeed =>
        {
            if (succeed)
                PopupSystem.Instance.ShowMessagePopup(ScriptLocalization.Screens_Popup.game_reloadConfirm, () => Reauthenticate(() => { }));
            else
                PopupSystem.Instance.ShowMessagePopup(ScriptLocalization.Screens_Popup.game_logoutError);

            if (loggedOut != null)
                loggedOut();
        }, true);
    }

    private void CollectFBdata()
    {
        // The picture is set whenever the texture callback arrives.
        CredentialsManager.GetUserImage(Common.Types.LoginInfoKind.Facebook, (texture) => { profilePicture.mainTexture = texture; });
    }

    public void LinkClicked()
    {
        // The popup is created as a child of this screen; NotLoggedIn runs only when
        // UserAuthenticated returns false.
        LinkDevice component = NGUITools.AddChild(base.gameObject, this.linkPopupPrefab).GetComponent<LinkDevice>();
        if (!this.UserAuthenticated())
        {
            StartCoroutine(component.NotLoggedIn());
        }
    }

    public void LanguageClicked()
    {
        // Cancelling any pending HideLoading restarts the 0.1 s timer on each click, so rapid
        // clicks end in a single refresh.
        CancelInvoke("HideLoading");
        PopupSystem.Instance.ShowLoadingAnimation();
        LocalizationHelper.SetNextLanguage();
        UpdateLanguageName();
        Invoke("HideLoading", 0.1f);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks LanguageClicked.
    /// </summary>
    void HideLoading()
    {
        RefreshScreen();
        PopupSystem.Instance.HideLoadingAnimation(0.2f);
    }

    private void UpdateLanguageName()
    {
        // Reads the current language through GetCurrentStorageLanguage rather than through
        // languageDictionary, so it also reflects SetNextLanguage.
        this.languageLabel.text = ScriptLocalization.Get("Game/Language/" + LocalizationHelper.GetCurrentStorageLanguage(false));
    }

    private bool UserAuthenticated()
    {
        return true;
    }

    public override void RefreshScreen()
    {
        NavigationPanelHelper.ChangeCrossPanelTitle(ScriptLocalization.Screens_Titles.settings, false, null);
        this.versionLabel.text = Common.Constants.VersionConstants.DisplayVersion;
        this.UpdateLanguageName();
    }

    private void OnInitGamePlayButton()
    {
        // Connected when the game-service kind is active or marked locally logged in.
        if (CredentialsManager.ActiveInfoKind == CredentialsManager.GameServiceLoginType || CredentialsManager.IsLocalLoggedIn(CredentialsManager.GameServiceLoginType))
        {
            SetGameServiceState(true);
        }
        else
        {
            SetGameServiceState(false);
        }
    }

    private void SetGameServiceState(bool isLoggedIn)
    {
        gameServiceLoggedIn = isLoggedIn;
        if(isLoggedIn)
        {
            gamePlayButtonLabel.text = ScriptLocalization.Game_Connection.Connected;
            gamePlayButton.color = Color.green;
        }
        else
        {
            gamePlayButtonLabel.text = ScriptLocalization.Game_Connection.Disconnected;
            gamePlayButton.color = Color.red;
        }
    }

    public void OnTestPurchase()
    {
        Log.i("[BuyProduct] com.fenlelor.testpurchase start");
        // Buys a fixed product id; success shows the purchase popup and failure shows the error
        // popup for its code.
        PurchasesTool.Instance.BuyProduct("com.fenlelor.testpurchase", () =>
        {
            Log.i("[BuyProduct] com.fenlelor.testpurchase good");
            PopupSystem.Instance.ShowMessagePopup(ScriptLocalization.Screens_Popup.purchase_succeed);
        }, code => OperationErrorHandler.SimpleMessageShowPopup(code));
    }

    public void ClearIcons()
    {
        PopupSystem.Instance.ShowConfirmationPopup("Do you want to clear out your cached icons?", () =>
            {
                // The existence check keeps Directory.Delete from throwing when the folder is
                // missing; the recursive delete removes all cached files under it.
                if(System.IO.Directory.Exists(System.IO.Path.Combine(Application.persistentDataPath, "Icons")))
                {
                    System.IO.Directory.Delete(System.IO.Path.Combine(Application.persistentDataPath, "Icons"), true);
                }
            });
    }

    public override void Close()
    {
        // Applying the quality only on a change keeps an unchanged slider from writing to
        // GameManager.
        if(currentQualitySettings != startQualitySettings)
        {
            GameManager.Instance.currentQuality = (QualitySettingLevels) currentQualitySettings;
        }
        base.Close();
    }
}
