/*
 * Boots the game and owns settings that apply across the whole session. Awake prepares the gym
 * container, logging, the version-based cache wipe and storage; Start applies the saved quality,
 * sets the language, turns the background managers off and then chains credential setup, login and
 * game loading, whose last step, Init, turns those managers back on. The quality property persists
 * the chosen level in PlayerPrefs and pushes it to the engine, the frame rate and, when a gym is
 * loaded, its shadows and light. Two coroutines resync the clock offset with the server, on a
 * fixed period and after jumps in the local clock.
 */
using System;
using System.Collections;
using UnityEngine;
using I2.Loc;
using Zadzen.Operations.CustomOperations;
using System.IO;
using Zadzen.Logger;
using Common.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects;
using Common.Constants;
using Common.Types;


public class GameManager : Singleton<GameManager>
{
	#region Quality settings
	[SerializeField]
	protected bool _offline = false;

	/// <summary>
	/// Reading returns the stored level, or 0 cast to the enum when nothing is saved. Writing has
	/// side effects, so assigning the same value again re-applies it. The stored enum value is one
	/// above the engine quality index passed to SetQualityLevel, and LOW gets 30 fps while every
	/// other level gets 60.
	/// </summary>
	public QualitySettingLevels currentQuality
	{
		get { return (QualitySettingLevels)PlayerPrefs.GetInt("QualitySettings", 0); }
		set
		{
			PlayerPrefs.SetInt("QualitySettings", (int)value);
			QualitySettings.SetQualityLevel(((int)value) - 1, true);
			Application.targetFrameRate = value != QualitySettingLevels.LOW ? 60 : 30;

			// Shadow and light updates only run when a gym is loaded; with no gym only
			// PlayerPrefs, the engine level and the frame rate change.
			if (Singleton<GymDesignManager>.Instance.CurrentGym != null)
			{
				Singleton<GymDesignManager>.Instance.CurrentGym.UpdateItemsShadowSystem(UseDynamicShadowsOnGym());
                if (Singleton<GymDesignManager>.Instance.CurrentGym.GymMembersManager != null)
                {
                    Singleton<GymDesignManager>.Instance.CurrentGym.GymMembersManager.UpdateItemShadowsSystem(UseDynamicShadowsOnGym());
                }
				SetLightShadowType(Singleton<GymDesignManager>.Instance.CameraManager.GymLight);
			}
		}
	}

    void OnApplicationQuit()
    {
    }
    void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// LOW and MEDIUM switch the light off entirely and HIGH turns it on with soft shadows. Any
    /// other level, such as UNSET, leaves the light as it is.
    /// </summary>
    public void SetLightShadowType(Light theLight)
    {
        switch (currentQuality)
        {
            case QualitySettingLevels.LOW:
                theLight.shadows = LightShadows.None;
                theLight.enabled = false;
                break;
            case QualitySettingLevels.MEDIUM:
                theLight.shadows = LightShadows.None;
                theLight.enabled = false;
                break;
            case QualitySettingLevels.HIGH:
                theLight.shadows = LightShadows.Soft;
				theLight.enabled = true;
                break;
        }
    }

    public bool UseDynamicShadowsOnGym()
    {
        return currentQuality > QualitySettingLevels.MEDIUM;
    }

    public bool UseDynamicShadowsOnFight()
    {
        return currentQuality > QualitySettingLevels.MEDIUM;
    }
    #endregion

	/// <summary>
	/// The user's nationality decides the units: two nationality IDs get AMERICAN and every other
	/// case, including no logged-in user, gets EUROPEAN.
	/// </summary>
	public MeasuringSystem chosenMeasuringSystem
	{
		get
		{
		    if (AccountState.User != null)
		    {
		        if (AccountState.User.NationalityID == 4 || AccountState.User.NationalityID == 17)
		        {
		            return MeasuringSystem.AMERICAN;
		        }
		    }
		    return MeasuringSystem.EUROPEAN;
		}
	}

	public bool Offline
	{
		get { return this._offline; }
	}

	protected void Awake()
	{
        // The gym container is created first so that later steps can reach
        // GymManager.Instance.Gym.
        Singleton<GymManager>.Instance.Init();
        Singleton<LoadingManager>.Instance.RegisterFunnelLoadingEvent("game_manager_start");

        LogClient.Initialize();
        LogWriter.Initialize(true, new System.Uri("http://login.game.example/Log/UploadLog"));
        // Runs after LogWriter is initialized so that a failed cleanup can be logged, and before
        // StorageClient.Initialize so stale local data is removed before storage starts.
        CheckVersioningAssets();      
        StorageClient.Initialize();

        Common.ByteParser.CustomLibrary.Init();
    }


    private void SetManagersToggle(bool value)
    {
        GoldStashManager.Instance.enabled = value;
        GuestCoachManager.Instance.enabled = value;
        Assets.Scripts.Helper.RestingHelper.Instance.enabled = value;
        Assets.Scripts.Helper.TrainingHelper.Instance.enabled = value;
    }
    private void Start()
    {
        LoadQualitySettings();

        LocalizationHelper.InitLanguage();
        
        Zadzen.Logger.Log.i(string.Format("[GameManager] i2Loc language - {0} Storage language - {1}" ,LocalizationManager.CurrentLanguage, LocalizationHelper.GetCurrentStorageLanguage()));

        // Background managers stay off until Init runs after loading, so they don't work against
        // an unloaded user or gym.
        SetManagersToggle(false);
        ScreensManager.Instance.OnScreenClosed += OnScreenClose;
        ScreensManager.Instance.OnScreenOpened += OnScreenOpened;

        Splash.StartLoadingCoroutine();
        Splash.ChangeStatusText(I2.Loc.ScriptLocalization.Screens_Splash.loginning);


        
        Singleton<LoadingManager>.Instance.RegisterFunnelLoadingEvent("init_credentials");
        // Chain of callbacks: credentials are prepared, then login runs, then loading starts with
        // Init as its completion step.
        CredentialsManager.Init(() =>
            {
                Singleton<LoadingManager>.Instance.RegisterFunnelLoadingEvent("loginning");
                LoginToService(() =>
                {
                    Singleton<LoadingManager>.Instance.StartLoadingGame(Init, Offline);
                });
            }
            );
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    void QuitAplication()
    {
        Application.Quit();
    }


	/// <summary>
	/// Compares the saved build version with the current one. On a mismatch, or when nothing is
	/// saved, it deletes the local storage data and the cached Icons folder under
	/// persistentDataPath.
	/// </summary>
	private void CheckVersioningAssets()
	{
		string savedVersion = PlayerPrefs.GetString("GameFullVersion", null);

		//if versions match, assets are updated
		if (!string.IsNullOrEmpty(savedVersion) && savedVersion.Equals(VersionConstants.Version))
		{
			return;
		}
		// The new version is saved before cleaning, so a cleanup that throws is only logged and is
		// not tried again on the next launch.
		PlayerPrefs.SetString("GameFullVersion", VersionConstants.Version);
		try
		{
            StorageClient.DeleteLocalData();
            
            if (Directory.Exists(Path.Combine(Application.persistentDataPath, "Icons")))
            {
                DirectoryExtension.DeleteDirectory(Path.Combine(Application.persistentDataPath, "Icons"));
            }
        }
        catch (Exception ex)
        {
            LogWriter.currentLogWriter.WriteLog("[CheckVersioningAssets] Storage clean exception", ex.Message, LogType.Error);
        }
    }

	/// <summary>
	/// When nothing is stored, a level is chosen from device memory. Otherwise the stored value is
	/// assigned back to the property so that its setter applies it to the engine at startup.
	/// </summary>
	public void LoadQualitySettings()
	{
		if (currentQuality == QualitySettingLevels.UNSET)
		{
			currentQuality = GetDefaultQuality();
		}
		else
		{
            QualitySettingLevels currentSetting = currentQuality;
			currentQuality = currentSetting;
		}
	}

	/// <summary>
	/// Thresholds are in megabytes of system memory: under 1536 gives LOW, under 2560 gives MEDIUM,
	/// and everything else gives HIGH. For example, a device reporting 2048 gets MEDIUM.
	/// </summary>
	private QualitySettingLevels GetDefaultQuality()
	{
		if (SystemInfo.systemMemorySize < 1536)
		{
			return QualitySettingLevels.LOW;
		}
		if (SystemInfo.systemMemorySize < 2560)
		{
			return QualitySettingLevels.MEDIUM;
		}
		return QualitySettingLevels.HIGH;
	}

	private void ProcessLoginToServiceCallback(Action completeAction)
	{
        if (completeAction != null)
        {
            completeAction();
        }
    }

    /// <summary>
    /// completeAction runs once login finishes, whether it succeeded or not, so loading always
    /// continues.
    /// </summary>
    public void LoginToService(Action completeAction)
	{
		// Outside the tutorial the force flag is cleared, so the forced branch below can only run
		// during the tutorial.
		if (!TutorialManager.Instance.isTutorial)
		{
			CredentialsManager.ShouldForceLogin = false; 
		}

		//If not login defined, need to login
		//If is the first time in the device, only if ask for Force Login
		if (CredentialsManager.ShouldForceLogin && CredentialsManager.ActiveCredential.LoginInfoKind == LoginInfoKind.Guest)
		{
            // Forced login first tries the game-service login type. If that fails it tries
            // Facebook and then continues whatever the Facebook result is.
            CredentialsManager.Login(CredentialsManager.GameServiceLoginType,
                delegate(bool result)
                {
                    if (result)
                    {
                        ProcessLoginToServiceCallback(completeAction);
                    }
                    else
                    {
                        CredentialsManager.Login(LoginInfoKind.Facebook,
                            (fbResult) =>
                            {
                                ProcessLoginToServiceCallback(completeAction);
                            }, true);
                    }
                }, true);
		}
		else if (!CredentialsManager.ActiveCredential.IsLoggedIn)
		{
			CredentialsManager.Login(CredentialsManager.ActiveInfoKind, (result) =>
			{
				ProcessLoginToServiceCallback(completeAction);
			});
		}
		else
		{
			ProcessLoginToServiceCallback(completeAction);
		}
	}

	private System.Action OnFinishLoadAction;
	public void SetFinishLoadAction(System.Action finishLoadAction)
	{
		OnFinishLoadAction = finishLoadAction;
	}
    
	/// <summary>
	/// Completion step passed to StartLoadingGame. Outside the tutorial the pending finish action
	/// runs once and is then cleared, so a later Init won't repeat it.
	/// </summary>
	protected void Init()
    {
        Zadzen.Logger.Log.i("[GameManager] Init");

        if (!TutorialManager.Instance.isTutorial && OnFinishLoadAction != null)
		{
			OnFinishLoadAction();
			OnFinishLoadAction = null;	
		}

		SetManagersToggle(true);
		Singleton<FeedManager>.Instance.enabled = true;
		Singleton<EventsManager>.Instance.enabled = true;
	}

	private void OnScreenClose(MMAScreen screen)
	{
		AnalyticsAggregator.RegisterUIEvent(screen.ScreenType,AnalyticsAggregator.UIEvents.ScreenClosed);
	}

	private void OnScreenOpened(MMAScreen screen)
	{
		AnalyticsAggregator.RegisterUIEvent(screen.ScreenType,AnalyticsAggregator.UIEvents.ScreenOpened);
	}



	/// <summary>
	/// Asks the server for an unfinished gym-versus-gym challenge. When one exists it hides the
	/// current screen and opens the fight screen with that challenge.
	/// </summary>
	private void LoadAncompleteFightGymVsGym()
	{
		CustomNetwork.Operations.GymVsGymChallengeOp.SendRequest(response =>
		{
			//has not uncomleted fight
			if (response.Challenge == null)
			{
				Log.i("[LoadingManager] GymVsGymChallengeRequest all fight completed.");
				return;
			}

			var challengeDto = response.GetChallenge();
			if (challengeDto == null)
			{
				Log.i("[LoadingManager] GymVsGymChallengeRequest challengeDto is null.");
				return;
			}

			Log.i("[LoadingManager] GymVsGymChallengeRequest load uncomleted fight.");

			ScreensManager.Instance.CurrentScreen.gameObject.SetActive(false);
			var gymVsGymFight = (GymVsGymFight)ScreensManager.Instance.OpenNewBundleScreen(MMAScreen_Type.Fight_Gym_Fight);
			if (response.GetChallenge().RedId == AccountState.User.Id)
			{
				Log.i("[LoadingManager] i am red.");

				gymVsGymFight.Init(response.GetChallenge());
			}
			else if (response.GetChallenge().BlueId == AccountState.User.Id)
			{
				Log.i("[LoadingManager] i am blue.");

				var redBlue = response.GetChallenge();
				// The fight is initialized with the local user on the red side, so when the user
				// is blue, red and blue ids and teams are swapped into a new challenge object.
				var inverseChallengeDto = new ChallengeDTO(redBlue.ChallengeId, redBlue.BlueId, redBlue.GetBlueTeam(), redBlue.RedId, redBlue.GetRedTeam());

				gymVsGymFight.Init(inverseChallengeDto);
			}
			else
			{
				Log.e("[LoadingManager] response.GetChallenge() not found.");
			}
		},
			new GymVsGymChallengeRequest(),
			code =>
			{
				OperationErrorHandler.OnlyWriteLogs(code);
			});
	}


	/// <summary>
	/// Only runs while Photon is connected. The request carries the current time with the existing
	/// offset removed, and the response's ClientTime becomes the new CustomDate offset.
	/// </summary>
	private void SyncTime()
	{
		if (PhotonNetwork.connected)
		{
			CustomNetwork.Operations.TimeOp.SendRequest(response =>
			{
				Zadzen.Common.CustomDate.timeShift = response.ClientTime;

				// A main screen that is already open has its training elements refreshed so they
				// use the corrected time.
				if (ScreensManager.Instance.CurrentScreen != null && ScreensManager.Instance.CurrentScreen.ScreenType == MMAScreen_Type.Main)
				{
					var mainScreen = (MainScreen)ScreensManager.Instance.CurrentScreen;
					mainScreen.UpdateTrainingElements();
				}
			}, new TimeRequest(Zadzen.Common.CustomDate.Now - Zadzen.Common.CustomDate.timeShift), code =>
			{
					OperationErrorHandler.OnlyWriteLogs(code);
			});
		}
	}

	private void ToastDesyncMessage()
	{

	}

	private DateTime _lastDateTime = DateTime.Now;
	private bool _timeCheckRunning;
	private bool _shouldSyncTime = true;
	private const float LongSyncTimeInterval = 120f;

	private const float TimeSyncInterval = 1f;
	private const float TimeSyncSensitivity = .75f;

	/// <summary>
	/// Every TimeSyncInterval seconds it measures how much wall-clock time really passed. With a 1
	/// s interval and 0.75 s sensitivity, anything under 0.25 s or over 1.75 s triggers a resync.
	/// For example, moving the device clock forward 10 s makes the gap about 11 s.
	/// </summary>
	public IEnumerator TimeSynchronizationLoop()
	{
		if (_timeCheckRunning)
		{
			yield break;
		}

		while (true)
		{

			_lastDateTime = DateTime.Now;
			yield return new WaitForSeconds(TimeSyncInterval);


			TimeSpan diff = DateTime.Now - _lastDateTime;
			if (!_shouldSyncTime)
			{
				continue;
			}
			if (diff < TimeSpan.FromSeconds(TimeSyncInterval - TimeSyncSensitivity))
			{
				SyncTime();
			}
			else if (diff > TimeSpan.FromSeconds(TimeSyncInterval + TimeSyncSensitivity))
			{
				SyncTime();
			}
		}
	}

	/// <summary>
	/// Resyncs every 120 seconds regardless of clock jumps, unless syncing is disabled.
	/// </summary>
	public IEnumerator LongSyncTimeLoop()
	{
		if (_timeCheckRunning)
		{
			yield break;
		}

		while (true)
		{
			yield return new WaitForSeconds(LongSyncTimeInterval);
			if (!_shouldSyncTime)
			{
				continue;
			}
			SyncTime();
		}
	}
}
