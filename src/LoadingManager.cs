/*
 * Runs the game's startup and recovery sequence: a storage sync, a server status check, a
 * master-server connect that walks a list of candidate addresses, a room join, a numbered chain of
 * data-loading operations, and finally the gym scene load. Progress is tracked in currentLoading,
 * which LateUpdate reads every frame to refresh the splash status text, and in currentReconnect,
 * which escalates repeated connection failures from a room rejoin to a silent reload to a reload
 * behind a popup. The normal order is StartLoadingGame, SyncStorage, ConnectToMasterServer(bool),
 * ConnectToMasterServer(list), ConnectToRoom, OnConnectToRoom, ChainOperationCall steps 0 to 6,
 * then LoadScene. Every scene load pauses Photon's message queue until the scene is in place. The
 * class also serves as the bundle downloader's progress sink and download provider.
 */
using AssetBundleMMA;
using BundleLoaderLib;
using CommonComponents;
using Common.Enums;
using Common.EnumExtensions;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using CustomNetwork.Operations;
using Facebook.Unity;
using I2.Loc;
using LitJson;
using Photon;
using PotatoExtensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zadzen.Operations;
using Zadzen.Operations.CustomOperations;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;
using Zadzen.Storage;
using GymItemDTO = Common.Operations.DataTransferObjects.GymItemDTO;

public class LoadingManager : Singleton<LoadingManager>, ILinkLib.IRTBundleDownload, UniRx.IProgress<float>, ILinkLib.IGameObjectSource
{
    private class LoadingOver
    {
    }

    private LoadingManager.DoneLoadingDelegate doneLoadingCallback;
    /// <summary>
    /// Set to true only once a load finishes in LoadScene (or after a gym-scene reload on the
    /// splash path), and cleared at the start of every reload, so observers can wait for the game
    /// to be playable.
    /// </summary>
    public ReactiveProperty<bool> DoneLoading = new BoolReactiveProperty(false);

    private int gymChosen;

    public UIRoot uiRoot;

    /// <summary>
    /// Current phase of loading. LateUpdate switches on it for the status text, and
    /// shouldContinueStep compares it by enum ordinal.
    /// </summary>
    private LoadingManager.LoadingStep currentLoading;

    /// <summary>
    /// Set by ReloadGameWithNewToken and consumed once by RegenerateTokenIfNeeded, which clears it
    /// after the regeneration callback.
    /// </summary>
    private bool shouldRegenerateToken;

    /// <summary>
    /// True when the whole gym scene must be reloaded behind the splash screen. LoadScene picks its
    /// path from it and then clears it.
    /// </summary>
    private bool splashLoading;

    private bool isLoadingStorage;

    private const string FeedsURL = "http://login.feeds.example/Server/GetLiveFeed";
    /// <summary>
    /// Counts failed live-feed requests for the retry limit in GetFeedsData. Nothing in this class
    /// resets it, so the limit covers all calls together.
    /// </summary>
    private int getFeedCount;
    public event LoadingManager.GetFeedDataHandler OnGotFeedData;

    private bool offlineFailFallback;

    private bool syncLoopRunning;

    private int connectionExceptionsCount;

    /// <summary>
    /// The last master address that connected. A later master connect reuses it and goes straight
    /// to the room, as long as an entry in the new address list matches it.
    /// </summary>
    private string connectedSuccessAddress;

    /// <summary>
    /// Escalation level, read against the ReconnectType thresholds. ConnectionFailed raises it by
    /// one per failure, and a finished LoadScene or a room rejoin puts it back to rejoin_t.
    /// </summary>
    private LoadingManager.ReconnectType currentReconnect;

    /// <summary>
    /// Failures of the current chain step in a row. ChainFail retries once and escalates on the
    /// second failure.
    /// </summary>
    private int chainRetryCalls;

    /// <summary>
    /// Index of the next step in ChainOperationCall. It moves forward only through ChainSucceed.
    /// </summary>
    private int operationChainCounter;

    /// <summary>
    /// The gym type the server reports for the user in chain step 1. It stays null when the user
    /// has none, which makes step 4 buy a default gym.
    /// </summary>
    private byte? StorageGymTypeId;

    public bool FirstSceneLoaded;

    private bool writtenUserData;

    /// <summary>
    /// Completion callback for the scene load in progress. Fight and gym loads share it, so
    /// starting a second load before the first finishes replaces the first callback.
    /// </summary>
    private LoadingManager.DoneLoadingDelegate sceneLoadCallback;

    /// <summary>
    /// Gym prefab chosen by LoadGymScene. GymSceneLoaded instantiates it once the empty gym scene
    /// has loaded.
    /// </summary>
    private GymPrefabType gymLoadScene;

    private readonly string GymScene = "GymScene";
    /// <summary>
    /// Handle of the pending WaitAndReloadGame coroutine. It is kept so a new reload request can
    /// stop the previous one, leaving at most one reload waiting.
    /// </summary>
    private Coroutine reloadCoroutine;
    /// <summary>
    /// True while ReloadGym has a gym scene load in flight.
    /// </summary>
    public bool isReloading { get; private set; }
    
    public LoadingManager()
    {
    }

    /// <summary>
    /// Allows a move to roomConnect from any step except masterConnect. Any other move is allowed
    /// when it goes forward or stays put in LoadingStep order, and the only backward move allowed
    /// is reloading to masterConnect. For example, current dataLoad (7) to next storage (1) gives
    /// -6, so the move is blocked and logged.
    /// </summary>
    private bool shouldContinueStep(LoadingManager.LoadingStep current, LoadingManager.LoadingStep next)
    {
        if (next == LoadingManager.LoadingStep.roomConnect)
        {
            return current != LoadingManager.LoadingStep.masterConnect;
        }
        if ((int) next - (int) current >= 0)
        {
            return true;
        }
        if (current == LoadingManager.LoadingStep.reloading && next == LoadingManager.LoadingStep.masterConnect)
        {
            return true;
        }
        Zadzen.Logger.Log.e("Steps loading blocked from " + current + " to " + next, new object[0]);
        return false;
    }

    /// <summary>
    /// Starts a full reload behind the splash screen. splashLoading makes LoadScene reload the gym
    /// scene and invoke doneLoadingCallback again, and the gym model is reset at once, while the
    /// reconnect waits two seconds.
    /// </summary>
    public void SplashReloadGame()
    {
        splashLoading = true;
        DoneLoading.Value = false;
        Splash.StartLoadingCoroutine();
        // Disables every AudioListener found in the loaded scenes before the reload starts.
        AudioListener[] audioListeners = FindObjectsOfType<AudioListener>();
        for (int i = 0; i < audioListeners.Length; i++)
        {
            audioListeners[i].enabled = false;
        }
        // Stops any reload already waiting, so only this one runs.
        if (this.reloadCoroutine != null)
        {
            StopCoroutine(this.reloadCoroutine);
        }
        this.reloadCoroutine = StartCoroutine(this.WaitAndReloadGame(2f));
        Singleton<GymManager>.Instance.Gym.Reset();
    }

    /// <summary>
    /// Reloads in the same way as ReloadGame, but the token is regenerated first, when
    /// ConnectToMasterServer(list) calls RegenerateTokenIfNeeded.
    /// </summary>
    public void ReloadGameWithNewToken()
    {
        this.shouldRegenerateToken = true;
        this.ReloadGame();
    }

    /// <summary>
    /// Reconnects without reloading the gym scene, since splashLoading false makes LoadScene only
    /// mark loading as done.
    /// </summary>
    public void ReloadGame()
    {
        splashLoading = false;
        DoneLoading.Value = false;
        if (this.reloadCoroutine != null)
        {
            StopCoroutine(this.reloadCoroutine);
        }
        // The check is for equality, so only a level of exactly silent_t (3) reloads with no
        // delay. Levels 4 to 6, and a manual call at rejoin_t, wait one second.
        if (currentReconnect == LoadingManager.ReconnectType.silent_t)
        {
            this.reloadCoroutine = StartCoroutine(this.WaitAndReloadGame(0f));
        }
        else
        {
            this.reloadCoroutine = StartCoroutine(this.WaitAndReloadGame(1f));
        }
    }

    /// <summary>
    /// Waits at least until the end of the current frame, then an optional delay, before marking
    /// the reloading step and restarting from the server status check.
    /// </summary>
    private IEnumerator WaitAndReloadGame(float timeWait = 0f)
    {
        yield return new WaitForEndOfFrame();
        if (timeWait > 0f)
        {
            yield return new WaitForSeconds(timeWait);
        }
        this.currentLoading = LoadingManager.LoadingStep.reloading;
        this.ConnectToMasterServer(true);
        yield break;
    }

    /// <summary>
    /// Entry point for the first load. The callback is kept in doneLoadingCallback and invoked by
    /// LoadScene when the gym scene is ready, and later splash reloads invoke it again.
    /// </summary>
    public void StartLoadingGame(LoadingManager.DoneLoadingDelegate callback, bool isOffline)
    {
        splashLoading = true;
        doneLoadingCallback = callback;
        Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_storage, 0, false);
        RegisterFunnelLoadingEvent("loading_storage", false);
        this.SyncStorage();
    }

    /// <summary>
    /// Fetches the live feed alongside the storage sync. Whether the sync succeeds or fails, the
    /// flow goes on to ConnectToMasterServer(true). Passing this as the progress reporter lets
    /// Report feed the storage percentage shown in LateUpdate.
    /// </summary>
    private void SyncStorage()
    {
        Splash.StopBlinking();
        this.isLoadingStorage = true;
        this.currentLoading = LoadingManager.LoadingStep.storage;
        this.GetFeedsData();
        RequestHelper.SyncStorageWithServer(delegate
        {
            this.ConnectToMasterServer(true);
        }, delegate
        {
            this.ConnectToMasterServer(true);
        }, new Action(this.StoragePrecomplete), this);
    }

    private void StartLoadBundles()
    {
        // Makes this object the download provider the bundle library asks for, then logs bundle
        // download exceptions. The actual download starts in StartLoadingBundles after the preload
        // completes.
        ILinkLib.DefaultValueProvider<Func<ILinkLib.IRTBundleDownload>>.Value = (() => this);
        Initializer<ILinkLib.IAssetBundleRetriever>.Instance.CustomExceptionHandler += delegate (Exception exception)
        {
            Zadzen.Logger.Log.e(" [Bundle download error]  " + exception.ToString() + "\n");
        };
        Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.checking_bundles, 2);
        BundleRetriever.Instance.PreloadBundles(new Action(this.StartLoadingBundles));
    }

    private void StoragePrecomplete()
    {
        this.currentLoading = LoadingManager.LoadingStep.storageSaving;
    }

    /// <summary>
    /// Requests the live feed with a 10-second timeout. Timeouts and other exceptions are logged
    /// and dropped. A WWW error retries while getFeedCount is below 2, and the count rises after
    /// the retry is issued: failures 1 and 2 retry, so there are at most three attempts. The
    /// success handler runs only when a response arrives.
    /// </summary>
    public void GetFeedsData()
    {
        ObservableExtensions.Subscribe<WWW>(Observable.CatchIgnore<WWW, Exception>(Observable.CatchIgnore<WWW, WWWErrorException>(Observable.CatchIgnore<WWW, TimeoutException>(Observable.Timeout<WWW>(ObservableWWW.GetWWW(FeedsURL, (Dictionary<string, string>)null, (UniRx.IProgress<float>)null, (Action)null), TimeSpan.FromSeconds(10.0)), delegate (TimeoutException exception)
        {
            Zadzen.Logger.Log.e("[LoadingManager] Getting live feed timeout");
        }), delegate (WWWErrorException ex)
        {
            Zadzen.Logger.Log.e("[LoadingManager] Error getting status - " + ((ex == null) ? string.Empty : ex.RawErrorMessage));
            if (ex != null)
            {
                if (ex.HasResponse)
                {
                    Zadzen.Logger.Log.e("[LoadingManager] Status code - " + ex.StatusCode);
                }
            }
            if (getFeedCount < 2)
            {
                GetFeedsData();
            }
            ++this.getFeedCount;
        }), delegate (Exception exception)
        {
            Zadzen.Logger.Log.e("[LoadingManager] Load exception: " + ((exception == null) ? string.Empty : exception.Message));
        }), delegate (WWW www)
        {
            try
            {
                // The body is expected to be a JSON array. Each element becomes one community news
                // item, appended to what the news manager already holds.
                JsonData jsonData = JsonMapper.ToObject(www.text);
                for (int i = 0; i < jsonData.Count; i++)
                {
                    Singleton<NewsManager>.Instance.CommunityNews.Add(new CommunityNewsItem(jsonData[i]));
                }
            }
            catch (Exception e)
            {
                LogWriter.currentLogWriter.WriteLog("Feeds data parse exception", e.Message, LogType.Error);
            }
            // Raised even when parsing threw, so listeners learn that the fetch finished either
            // way.
            if (this.OnGotFeedData != null)
            {
                this.OnGotFeedData();
            }
        });
    }

    /// <summary>
    /// Joins the account's room. Success runs the data chain through OnConnectToRoom, a failure
    /// goes to ConnectionFailed, and an exception counts in connectionExceptionsCount first.
    /// </summary>
    private void ConnectToRoom()
    {
        this.RegisterFunnelLoadingEvent("connecting_server", false);
        Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.connecting_server, 5);
        Connection.Instance.ConnectToRoom(AccountState.RoomName, new Action(this.OnConnectToRoom), new Action<bool, string>(this.ConnectionFailed), new Action(this.ExceptionOnConnect));
    }

    /// <summary>
    /// Starts the two time-sync coroutines on GameManager. syncLoopRunning stops later reloads from
    /// starting duplicates.
    /// </summary>
    private void RunSyncLoops()
    {
        StartCoroutine(Singleton<GameManager>.Instance.TimeSynchronizationLoop());
        StartCoroutine(Singleton<GameManager>.Instance.LongSyncTimeLoop());
        this.syncLoopRunning = true;
    }

    /// <summary>
    /// Tutorial players who are not guests skip the server check and the network chain: their
    /// tutorial is synced with no step and the scene loads directly. Everyone else checks the
    /// server status and then walks the master address list.
    /// </summary>
    public void ConnectToMasterServer(bool resetServerStatusTries = true)
    {
        if (Singleton<TutorialManager>.Instance.isTutorial && CredentialsManager.ActiveCredential.LoginInfoKind != Common.Types.LoginInfoKind.Guest)
        {
            Singleton<TutorialManager>.Instance.SyncTutorial(null);
            Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_gymScene, 20);
            this.currentLoading = LoadingManager.LoadingStep.loadScene;
            this.LoadScene();
        }
        else
        {
            if (!this.syncLoopRunning)
            {
                this.RunSyncLoops();
            }
            this.currentLoading = LoadingManager.LoadingStep.checkingServerStatus;
            Splash.StartBlinking();
            Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.checking_server, 3);

            RegisterFunnelLoadingEvent("checking_login_server", false);

            Zadzen.Logger.Log.w("[LoadingManager] Getting server status");
            RequestHelper.GetServerStatus(delegate (Assets.Scripts.Tools.ServerStatus.ClientServerInfoResponseDTO response)
            {
                Zadzen.Logger.Log.w("[LoadingManager] Server version status - " + response.VersionStatus);
                // A forced update stops loading and shows the update popup. Maintenance and
                // Offline open the maintenance screen and go no further, and any other status does
                // nothing.
                if (response.VersionStatus != Assets.Scripts.Tools.ServerStatus.VersionStatus.ForceUpdate)
                {
                    Zadzen.Logger.Log.w("[LoadingManager] Server status - " + response.Status);
                    switch (response.Status)
                    {
                        case Assets.Scripts.Tools.ServerStatus.ServerStatus.Maintenance:
                            {
                                Singleton<ScreensManager>.Instance.CloseAllScreens(false, true);
                                MaintenanceScreen maintenanceScreen = (MaintenanceScreen)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Social_Maintenance, true, false, false, true);
                                maintenanceScreen.Init(response.EstimateTime);
                                break;
                            }
                        case Assets.Scripts.Tools.ServerStatus.ServerStatus.Offline:
                            {
                                Singleton<ScreensManager>.Instance.CloseAllScreens(false, true);
                                MaintenanceScreen maintenanceScreen = (MaintenanceScreen)Singleton<ScreensManager>.Instance.OpenNewBundleScreen(MMAScreen_Type.Social_Maintenance, true, false, false, true);
                                maintenanceScreen.Init(response.EstimateTime);
                                break;
                            }
                        case Assets.Scripts.Tools.ServerStatus.ServerStatus.Online:
                            // The status host is appended to the end of the server list, so the
                            // listed servers are tried first and the host last.
                            response.Servers.Add(response.Host);
                            this.ConnectToMasterServer(response.Servers);
                            break;
                    }
                }
                else
                {
                    CredentialsManager.ShowVersionUpdatePopup();
                }
            }, delegate
            {
                Zadzen.Logger.Log.e("[LoadingManager] Error retrieving server status");
                // When the status request fails, a fixed fallback list is tried in the given
                // order.
                List<string> serverIPS = new List<string>
                {
                    "203.0.113.10",
                    "[::ffff:203.0.113.11]",
                    "beta.game-server.example"
                };
                this.ConnectToMasterServer(serverIPS);
            }, true);
        }
    }

    /// <summary>
    /// Regenerates the auth token only when shouldRegenerateToken is set. The flag is cleared
    /// whatever the result, and Connection's auth parameters are refreshed before the flow goes on,
    /// so the next connect uses the new token.
    /// </summary>
    private void RegenerateTokenIfNeeded(System.Action finishRegenerate)
    {
        if (this.shouldRegenerateToken)
        {
            CredentialsManager.ActiveCredential.RegenerateToken(delegate (bool result)
            {
                this.shouldRegenerateToken = false;
                Connection.Instance.RefreshAuthParameters();
                finishRegenerate();
            });
        }
        else
        {
            finishRegenerate();
        }
    }

    /// <summary>
    /// Tries serverIPS[0]. Every failure removes that entry and calls this method again with the
    /// shorter list, which it mutates. An empty list ends in the MasterFail popup, whose button
    /// runs a splash reload.
    /// </summary>
    private void ConnectToMasterServer(List<string> serverIPS)
    {
        RegisterFunnelLoadingEvent("regenerate_auth_token");
        RegenerateTokenIfNeeded((() =>
        {
            this.currentLoading = LoadingManager.LoadingStep.masterConnect;

            RegisterFunnelLoadingEvent("connecting_master");

            // Reached after every candidate has been removed, or when an empty list came in.
            if (serverIPS.Count() == 0)
            {
                Singleton<PopupSystem>.Instance.ShowConnectionLostPopup(ScriptLocalization.Game_Connection.MasterFail, new System.Action(this.SplashReloadGame));
            }
            else
            {
                // If any non-empty entry is a substring of the cached address, the master connect
                // is skipped and the room join uses the cached address. For example, the cached
                // "[a:b:c:d]" matches the entry "a:b:c:d". If nothing matches, the cache is
                // dropped.
                if (!string.IsNullOrEmpty(this.connectedSuccessAddress))
                {
                    if (serverIPS.Any((string address) => !string.IsNullOrEmpty(address) && this.connectedSuccessAddress.Contains(address)))
                    {
                        PhotonNetwork.PhotonServerSettings.ServerAddress = this.connectedSuccessAddress;
                        this.currentLoading = LoadingManager.LoadingStep.roomConnect;
                        this.ConnectToRoom();
                        return;
                    }
                    else
                    {
                        this.connectedSuccessAddress = null;
                    }
                }
                // Normalizes the head entry. An empty result marks the entry as invalid, and it is
                // logged and skipped below.
                string validAddress = GetValidAddress(serverIPS[0]);
                if (!string.IsNullOrEmpty(validAddress))
                {
                    PhotonNetwork.PhotonServerSettings.ServerAddress = validAddress;
                    Zadzen.Logger.Log.w("Connecting to {0}", new object[]
                    {
                    validAddress
                    });
                    Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.connecting_master_server, 4);
                    Connection.Instance.ConnectToMaster(delegate
                    {
                        this.currentLoading = LoadingManager.LoadingStep.roomConnect;
                        this.connectedSuccessAddress = validAddress;

                        this.ConnectToRoom();
                        return;

                    }, delegate (bool fullReconnect, string connectionError)
                    {
                        try
                        {
                            // RemoveAt on an empty list throws ArgumentOutOfRangeException. It is
                            // swallowed so that the finally block still recurses and reaches the
                            // empty-list popup.
                            serverIPS.RemoveAt(0);
                        }
                        catch (Exception)
                        {
                            ;
                        }
                        finally
                        {
                            this.ConnectToMasterServer(serverIPS);
                        }
                    }, delegate
                    {
                        try
                        {
                            serverIPS.RemoveAt(0);
                        }
                        catch (Exception)
                        {
                            ;
                        }
                        finally
                        {
                            this.ConnectToMasterServer(serverIPS);
                        }
                    });
                }
                else
                {
                    try
                    {
                        LogWriter.currentLogWriter.WriteLog("[LoadingManager] Login server data error ", "Wrong address received from login server: " + serverIPS[0], LogType.Error);
                        Zadzen.Logger.Log.e("Wrong address received from login server: " + serverIPS[0]);
                        serverIPS.RemoveAt(0);
                    }
                    catch (Exception)
                    {
                        ;
                    }
                    finally
                    {
                        this.ConnectToMasterServer(serverIPS);
                    }
                }
            }
        }));
    }

    private string GetValidAddress(string addressString)
    {
        if (addressString.StartsWith("http://"))
        {
            Zadzen.Logger.Log.e("[PhotonNetwork] Resolving http: " + addressString);
            addressString = addressString.Remove(0, "http://".Length);
            int pathStart = addressString.IndexOf("/", StringComparison.OrdinalIgnoreCase);
            if (pathStart >= 0)
            {
                addressString = addressString.Substring(0, pathStart);
            }
            Zadzen.Logger.Log.e("[PhotonNetwork] Resolved http to: " + addressString);
            return addressString;
        }
        if (Enumerable.Count<char>(addressString, (char c) => c == ':') > 2)
        {
            addressString = addressString.Trim(new char[]
            {
                '[',
                ']'
            });
            return string.Format("[{0}]", addressString);
        }
        return addressString;
    }

    /// <summary>
    /// Rejoins the room only. On success OnConnectToRoomAfterLost runs, which does not repeat the
    /// data chain or reload the scene. Nothing happens while CredentialsManager reports the
    /// connection as blocked.
    /// </summary>
    public void ConnectToServerAfterLoss()
    {
        Zadzen.Logger.Log.w("[LoadingManager] Connect after loss");
        if (CredentialsManager.IsConnectionBlocked)
        {
            Zadzen.Logger.Log.e("[LoadingManager] Connection blocked by client, the reason could be banned user");
            return;
        }
        RegisterFunnelLoadingEvent("connecting_server", false);
        Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.connecting_server, 5);
        Connection.Instance.ConnectToRoom(AccountState.RoomName, new Action(this.OnConnectToRoomAfterLost), new Action<bool, string>(this.ConnectionFailed), new Action(this.ExceptionOnConnect));
    }

    /// <summary>
    /// Escalates on each failure using the ReconnectType values 0, 3 and 7. Starting at 0, plain
    /// failures give 1 and 2 (room rejoin), then 3 to 6 (silent reload), then 7 (popup). A
    /// fullReconnect failure lifts the level to at least 3, so from 0 it reloads at once. A
    /// completed LoadScene or rejoin sets the level back to 0.
    /// </summary>
    public void ConnectionFailed(bool fullReconnect, string message)
    {
        if (CredentialsManager.IsAuthFailed)
        {
            Zadzen.Logger.Log.e("[LoadingManager] Auth failed, not reconnecting");
            return;
        }
        if (Singleton<TutorialManager>.Instance.isTutorial && this.FirstSceneLoaded)
        {
            Zadzen.Logger.Log.e("[LoadingManager] Not reloading current tutorial step not need it");
            return;
        }
        this.currentLoading = LoadingManager.LoadingStep.undefined;
        this.currentReconnect = this.currentReconnect + 1;
        if (fullReconnect && this.currentReconnect < LoadingManager.ReconnectType.silent_t)
        {
            this.currentReconnect = LoadingManager.ReconnectType.silent_t;
        }
        // Once the level reaches 7, the failure message and the first line of Photon's last debug
        // error are shown in a popup. Confirming it sets the level to silent_t and runs a splash
        // reload.
        if (this.currentReconnect >= LoadingManager.ReconnectType.full_t)
        {
            if (!string.IsNullOrEmpty(message))
            {
                LogWriter.currentLogWriter.WriteLog("Connection Failed", message, LogType.Warning);
            }
            string lastError = "empty";
            if (PhotonNetwork.networkingPeer != null && !string.IsNullOrEmpty(PhotonNetwork.networkingPeer.LastDebugError))
            {
                lastError = PhotonNetwork.networkingPeer.LastDebugError.Split(new char[]
                {
                    '\n'
                })[0];
            }
            Singleton<PopupSystem>.Instance.ShowConnectionLostPopup(string.Format("Connection lost: {0} error message: {1}", message, lastError), delegate
            {
                this.currentReconnect = LoadingManager.ReconnectType.silent_t;
                // After more than one connect exception, the cached address is dropped so the next
                // attempt goes through the full address list again.
                if (this.connectionExceptionsCount > 1 && !string.IsNullOrEmpty(this.connectedSuccessAddress))
                {
                    Zadzen.Logger.Log.e("[LoadingManager] Too many exceptions on connect, reseting the success connection address");
                    this.connectedSuccessAddress = null;
                }
                this.SplashReloadGame();
            });
        }
        else if (this.currentReconnect >= LoadingManager.ReconnectType.silent_t)
        {
            // Operations still waiting for a response are failed before reconnecting, so their
            // callers get a failure result.
            if (PhotonPeerListener.Instance.OperationsWaitingResponse > 0)
            {
                PhotonPeerListener.Instance.SendOperationsFailOnQueue();
            }
            if (this.splashLoading)
            {
                this.SplashReloadGame();
            }
            else
            {
                this.ReloadGame();
            }
        }
        else
        {
            if (PhotonPeerListener.Instance.OperationsWaitingResponse > 0)
            {
                PhotonPeerListener.Instance.SendOperationsFailOnQueue();
            }
            this.ConnectToServerAfterLoss();
        }
        Zadzen.Logger.Log.w("[LoadingManager] OnFail, currentReconnect - " + this.currentReconnect);
    }

    /// <summary>
    /// Counts the exception for the popup handler's cache reset, then treats it as a failure that
    /// needs a full reconnect.
    /// </summary>
    private void ExceptionOnConnect()
    {
        this.connectionExceptionsCount++;
        this.ConnectionFailed(true, "ExceptionOnConnect");
    }

    /// <summary>
    /// Sets the level to full_t. ConnectionFailed then adds one (8), which is past the popup
    /// threshold, so the popup always shows.
    /// </summary>
    public void FullReconnect()
    {
        this.currentReconnect = LoadingManager.ReconnectType.full_t;
        this.ConnectionFailed(true, string.Empty);
    }

    /// <summary>
    /// The first failure of a step re-sends that same step, since operationChainCounter is
    /// unchanged. A second failure in a row abandons the chain through ConnectionFailed with
    /// fullReconnect set, so a reload follows.
    /// </summary>
    private void ChainFail(short errorCode)
    {
        Zadzen.Logger.Log.e("[LoadingManager] chain fail - {0}: {1}", new object[]
        {
        this.operationChainCounter,
        errorCode
        });
        LogWriter.currentLogWriter.WriteLog("LoadingOperation Fail", errorCode.ToString(), LogType.Error);
        OperationErrorHandler.OnlyWriteLogs(errorCode);
        this.chainRetryCalls++;
        if (this.chainRetryCalls > 1)
        {
            this.ConnectionFailed(true, "LoadingDataFail: " + errorCode);
        }
        else
        {
            this.ChainOperationCall(false);
        }
    }

    /// <summary>
    /// Moves to the next step and resets the retry budget. ChainOperationCall runs on the same call
    /// stack, so steps that skip their request advance at once.
    /// </summary>
    private void ChainSucceed()
    {
        this.operationChainCounter++;
        this.chainRetryCalls = 0;
        this.ChainOperationCall(false);
    }


    /// <summary>
    /// Runs one loading step, picked by operationChainCounter. Each request gets ChainFail for
    /// failure and usually ChainSucceed to advance, while its response handler stores the data.
    /// Steps: 0 tutorial data, 1 user gym info, 2 pending name update, 3 owned gyms, 4 gym
    /// selection or purchase, 5 login batch, 6 scene load.
    /// </summary>
    private void ChainOperationCall(bool fromStart = false)
    {
        if (fromStart)
        {
            this.operationChainCounter = 0;
        }
        switch (this.operationChainCounter)
        {
            case 0:
                Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_gamedata, 1, false);
                RegisterFunnelLoadingEvent("loading_gamedata", false);
                if (Singleton<TutorialManager>.Instance.ShouldServerSync())
                {
                    // No success action is passed here: OnTutorialDataResponse calls ChainSucceed
                    // itself once the tutorial step has been applied.
                    GetClientDataOp.SendRequest(new OperationResponseHandler<GetClientDataResponse>(this.OnTutorialDataResponse), new GetClientDataRequest(), new FailCallback(this.ChainFail), null);
                }
                else
                {
                    // This runs step 1 synchronously, so its request is already sent before the
                    // tutorial step sync below.
                    ChainSucceed();
                }
                if (!Singleton<TutorialManager>.Instance.SyncedTutorialWithServer)
                {
                    Singleton<TutorialManager>.Instance.SyncTutorialStep(null);
                }
                break;
            case 1:
                Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_user, 1, false);
                RegisterFunnelLoadingEvent("loading_user", false);
                GetUserGymInfoOp.SendRequest(new OperationResponseHandler<GetUserGymInfoResponse>(this.OnUserGymsResponse), new GetUserGymInfoRequest(), new FailCallback(this.ChainFail), new Action(this.ChainSucceed));
                break;
            case 2:
                // Sent only when both a pending user name and a pending gym name exist, otherwise
                // the step is skipped. OnUserNameResponse clears both names afterwards.
                if (!string.IsNullOrEmpty(UserInfo.UpdateGymName) && !string.IsNullOrEmpty(UserInfo.UpdateUserName))
                {
                    UpdateUserInfoOp.SendRequest(new OperationResponseHandler<UpdateUserInfoResponse>(this.OnUserNameResponse), new UpdateUserInfoRequest(UserInfo.UpdateUserName, UserInfo.UpdateGymName), new FailCallback(this.ChainFail), new Action(this.ChainSucceed));
                }
                else
                {
                    ChainSucceed();
                }
                break;
            case 3:
                Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_gym, 1, false);
                RegisterFunnelLoadingEvent("loading_gym", false);
                GetGymsOp.SendRequest(new OperationResponseHandler<GetGymsResponse>(this.OnGetGymsOpResponse), new GetGymsRequest(), new FailCallback(this.ChainFail), new Action(this.ChainSucceed));
                break;
            case 4:
                Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.prepearing_gym, 1, false);
                RegisterFunnelLoadingEvent("prepearing_gym", false);
                // The server's gym type is selected when it differs from the current choice. With
                // no gym type, the first key of the gym type storage grid is bought, and
                // OnBuyGymResponse selects it.
                if (this.StorageGymTypeId.HasValue)
                {
                    if (Singleton<GymManager>.Instance.Gym.ChosenGymId != (int)this.StorageGymTypeId.Value)
                    {
                        Singleton<GymManager>.Instance.Gym.SetChosenGym(this.StorageGymTypeId.Value);
                    }
                    ChainSucceed();
                }
                else
                {
                    BuyGymOp.SendRequest(new OperationResponseHandler<BuyGymResponse>(this.OnBuyGymResponse), new BuyGymRequest(Storage.GetGrid<GymTypeGSI>().Keys.First<byte>()), new FailCallback(this.ChainFail), new Action(this.ChainSucceed));
                }
                break;
            case 5:
                RegisterFunnelLoadingEvent("loading_batch_data", false);
                LoginBatchOp.SendRequest(new OperationResponseHandler<LoginBatchResponse>(this.OnLoginBatchResponse), new LoginBatchRequest(), new FailCallback(this.ChainFail), new Action(this.ChainSucceed));
                break;
            case 6:
                Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_gymScene, 1, false);
                RegisterFunnelLoadingEvent("loading_gymScene", false);
                if (!this.writtenUserData)
                {
                    this.writtenUserData = true;
                }
                // The last step. It does not advance the counter: LoadScene finishes the load
                // instead.
                this.currentLoading = LoadingManager.LoadingStep.loadScene;
                this.LoadScene();
                break;
            default:
                // Any counter past 6 counts as a failure with code -2, so a second stray call
                // escalates to a reconnect.
                this.ChainFail(-2);
                break;
        }
    }

    /// <summary>
    /// Success after a room rejoin. It clears the exception count, hides the loading and connection
    /// popups, resets the escalation level, and resets the operation-waiting counter, leaving the
    /// loaded data and scene as they were.
    /// </summary>
    private void OnConnectToRoomAfterLost()
    {
        connectionExceptionsCount = 0;
        Singleton<PopupSystem>.Instance.HideLoadingAnimation(-0.001f);
        Singleton<PopupSystem>.Instance.HideConnectionLostPopup();

        this.currentReconnect = LoadingManager.ReconnectType.rejoin_t;
        PhotonPeerListener.Instance.ResetOperationWaitingCounter();
    }

    /// <summary>
    /// Success after a first join or a reload. It resets connection bookkeeping and restarts the
    /// data chain from step 0, so every reload fetches all player data again.
    /// </summary>
    private void OnConnectToRoom()
    {
        this.connectionExceptionsCount = 0;
        this.currentLoading = LoadingManager.LoadingStep.dataLoad;
        PhotonPeerListener.Instance.ResetOperationWaitingCounter();

        Singleton<PopupSystem>.Instance.HideConnectionLostPopup();
        Zadzen.Logger.Log.i("[LoadingManager] OnConnectToRoom succes");
        RegisterFunnelLoadingEvent("start_getting_player_data", false);
        CredentialsManager.CheckSyncOnLoad();
        this.ChainOperationCall(true);
    }

    /// <summary>
    /// Applies the login batch in this order: fighters (added or updated), gym items, trainers,
    /// active trainings, resting fighters, quests and daily rewards. Fighter icons are preloaded
    /// only before the first scene load.
    /// </summary>
    private void OnLoginBatchResponse(LoginBatchResponse response)
    {
        foreach (
            Common.Operations.DataTransferObjects.FighterSimpleDTO fighterDTO in
                response.Fighters.ToDTOEnumerable<Common.Operations.DataTransferObjects.FighterSimpleDTO>())
        {
                Singleton<GymManager>.Instance.Gym.UpdateOrAddFighter(fighterDTO, true);
        }

        if (!this.FirstSceneLoaded)
        {
            Singleton<IconManager>.Instance.PreloadFightersFromList(Singleton<GymManager>.Instance.Gym.OwnedFighters, false);
        }
        Singleton<GymManager>.Instance.StartSetData(response.GymItems.ToDTOEnumerable<GymItemDTO>());
        Singleton<AudioManager>.Instance.SetDiegeticReverb();
        Singleton<GymManager>.Instance.Gym.UpdateTrainers(response.GymTrainers.ToDTOEnumerable<Common.Operations.DataTransferObjects.GymTrainerDTO>());
        var trainingFighters = new Dictionary<long, Assets.Scripts.User.FighterInfo>();
        // Each training marks its gym item, fighter and hired trainer as busy, but only for those
        // already present. An unknown ID is skipped on its own, and the training is still
        // registered with TrainingHelper.
        foreach (var trainingDTO in response.Trainings.ToDTOEnumerable<Common.Operations.DataTransferObjects.TrainingDTO>())
        {
            if (Singleton<GymManager>.Instance.Gym.Items.ContainsKey(trainingDTO.GymItemId))
            {
                Singleton<GymManager>.Instance.Gym.Items[trainingDTO.GymItemId].StartTraining();
            }
            if (Singleton<GymManager>.Instance.Gym.AllFighters.ContainsKey(trainingDTO.FighterId))
            {
                Singleton<GymManager>.Instance.Gym.AllFighters[trainingDTO.FighterId].IsTraining = true;
                trainingFighters[trainingDTO.FighterId] = Singleton<GymManager>.Instance.Gym.AllFighters[trainingDTO.FighterId];
            }
            if (Singleton<GymManager>.Instance.Gym.HiredTrainersDetailed.ContainsKey(trainingDTO.StorageTrainerId))
            {
                Singleton<GymManager>.Instance.Gym.HiredTrainersDetailed[trainingDTO.StorageTrainerId].StartTraining();
            }
            Singleton<Assets.Scripts.Helper.TrainingHelper>.Instance.AddOrUpdateTraining(trainingDTO);
        }

        Singleton<Assets.Scripts.Helper.RestingHelper>.Instance.SetNewFighterDTO(response.RestingFighters.ToDTOEnumerable<Common.Operations.DataTransferObjects.RestingFighterDTO>());
        Singleton<AchievementManager>.Instance.SetQuests(response.UserQuests.ToDTOEnumerable<Common.Operations.DataTransferObjects.UserQuestDTO>());
        Singleton<AchievementManager>.Instance.SetDailyRewards(response.DailyRewards.ToDTO<Common.Operations.DataTransferObjects.UserDailyRewardDTO>());
    }

    private void OnTutorialDataResponse(GetClientDataResponse response)
    {
        Zadzen.Logger.Log.i("[TutorailManager] GetClient data succeded.");
        // The first byte of the client data is passed on as the tutorial step. A null or empty
        // response passes null instead.
        if (response != null && response.ClientData != null && response.ClientData.Length >= 1)
        {
            Singleton<TutorialManager>.Instance.SyncTutorial(new byte?(response.ClientData[0]));
        }
        else
        {
            Singleton<TutorialManager>.Instance.SyncTutorial(null);
        }
        ChainSucceed();
    }

    private void OnUserGymsResponse(GetUserGymInfoResponse response)
    {
        Zadzen.Logger.Log.i("[LoadingManager] OnUserGymsResponse succes");
        this.StorageGymTypeId = response.StorageGymTypeId;
    }

    private void OnUserNameResponse(UpdateUserInfoResponse response)
    {
        Zadzen.Logger.Log.i("[LoadingManager] OnUpdateUserInfoResponse succes");
        AccountState.User.SetManagerName(UserInfo.UpdateUserName);
        UserInfo.SetUpdateNames(null, null);
    }

    /// <summary>
    /// Replaces the owned gym list. An empty server list falls back to the first gym type key in
    /// storage, so at least one gym is always owned.
    /// </summary>
    private void OnGetGymsOpResponse(GetGymsResponse response)
    {
        Zadzen.Logger.Log.i("[LoadingManager] OnGetGymsOpResponse succes");
        Singleton<GymManager>.Instance.Gym.OwnedGyms.Clear();
        if (response.GymTypes.Length == 0)
        {
            Singleton<GymManager>.Instance.Gym.OwnedGyms.Add(Storage.GetGrid<GymTypeGSI>().Keys.ElementAt(0));
        }
        else
        {
            Singleton<GymManager>.Instance.Gym.OwnedGyms.AddRange(response.GymTypes);
        }
    }

    /// <summary>
    /// Ignores the response's contents and selects the same first storage gym type that step 4
    /// requested, which also fills StorageGymTypeId.
    /// </summary>
    private void OnBuyGymResponse(BuyGymResponse response)
    {
        this.StorageGymTypeId = new byte?(Storage.GetGrid<GymTypeGSI>().Keys.First<byte>());
        Singleton<GymManager>.Instance.Gym.SetChosenGym(this.StorageGymTypeId.Value);
    }

    /// <summary>
    /// Sends a "Loading" funnel event with the step name, except during the tutorial. isLast is not
    /// sent.
    /// </summary>
    public void RegisterFunnelLoadingEvent(string eventName, bool isLast = false)
    {
        if (Singleton<TutorialManager>.Instance.isTutorial)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>()
        { { "loading_step", eventName } };

        AnalyticsAggregator.RegisterFunnelEvent("Loading", eventData);
    }

    /// <summary>
    /// Three outcomes. On a splash load, the gym scene loads and then items spawn, loading is
    /// marked done and doneLoadingCallback is invoked. On a non-splash reload, the current scene
    /// stays and loading is only marked done. In the tutorial, TutorialManager loads its own scene.
    /// </summary>
    private void LoadScene()
    {
        if (!Singleton<TutorialManager>.Instance.isTutorial)
        {
            GymPrefabType currentGymType = Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType;
            if (this.splashLoading)
            {
                LoadGymScene(currentGymType,
                () =>
                {
                    Singleton<GymDesignManager>.Instance.SpawnAllGymItems();
                    this.DoneLoading.Value = true;
                    this.doneLoadingCallback.Invoke();
                    this.currentLoading = LoadingManager.LoadingStep.doneLoading;
                    RegisterFunnelLoadingEvent("loading_done", true);
                });
                // This runs straight after the asynchronous load starts, before its callback, so
                // design mode is stopped first.
                if (Singleton<GymDesignManager>.Instance.DesignPhaseActive)
                {
                    Singleton<GymDesignManager>.Instance.StopDesign();
                }
            }
            else
            {
                this.DoneLoading.Value = true;
                this.currentLoading = LoadingManager.LoadingStep.doneLoading;
                RegisterFunnelLoadingEvent("loading_done", true);
            }
        }
        else
        {
            Singleton<TutorialManager>.Instance.LoadScene(
            () =>
            {
                this.DoneLoading.Value = true;
                this.currentLoading = LoadingManager.LoadingStep.doneLoading;
            }, true);
        }
        // These resets run at once, not in the async callbacks, so reconnect escalation starts
        // again from rejoin while the scene is still loading.
        this.splashLoading = false;
        this.currentReconnect = LoadingManager.ReconnectType.rejoin_t;
        this.FirstSceneLoaded = true;
    }

    /// <summary>
    /// Reloads the gym scene when forced, when no gym is loaded, or when the loaded gym's type is
    /// defined and differs from the player's current type (&amp;&amp; binds tighter than ||).
    /// finishReload runs in every case: after the load, or at once when no reload is needed or
    /// during the tutorial.
    /// </summary>
    public void ReloadGym(System.Action finishReload = null, bool force = false)
    {
        if (!Singleton<TutorialManager>.Instance.isTutorial)
        {
            if (force || Singleton<GymDesignManager>.Instance.CurrentGym == null || Singleton<GymDesignManager>.Instance.CurrentGym.GymSceneType != GymPrefabType.NotDefined &&
                Singleton<GymDesignManager>.Instance.CurrentGym.GymSceneType != Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType)
            {
                Singleton<PopupSystem>.Instance.ShowLoadingAnimation();
                isReloading = true;
                Singleton<LoadingManager>.Instance.LoadGymScene(Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType, delegate
                {
                    if (finishReload != null)
                    {
                        finishReload();
                    }
                    Singleton<PopupSystem>.Instance.HideLoadingAnimation(-0.001f);
                    isReloading = false;
                });
            }
            else if (finishReload != null)
            {
                finishReload();
            }
        }
        else if (finishReload != null)
        {
            finishReload();
        }
    }

    /// <summary>
    /// Photon message dispatch is paused so network messages are not handled during the scene
    /// switch. FightSceneLoaded resumes it after the caller's callback.
    /// </summary>
    public void LoadFightScene(FightEnviromentScene fightScene, DoneLoadingDelegate callback)
    {
        PhotonNetwork.isMessageQueueRunning = false;
        this.sceneLoadCallback = callback;
        Singleton<PopupSystem>.Instance.HideAll(false);
        StartCoroutine(LoadAsyncScene(fightScene.ToString(), this.FightSceneLoaded));
    }

    private void FightSceneLoaded()
    {
        if (this.sceneLoadCallback != null)
        {
            this.sceneLoadCallback();
        }
        PhotonNetwork.isMessageQueueRunning = true;
    }

    public void LoadGymScene(GymPrefabType gymScene, DoneLoadingDelegate callback)
    {
        PhotonNetwork.isMessageQueueRunning = false;
        this.sceneLoadCallback = callback;
        this.gymLoadScene = gymScene;
        StartCoroutine(LoadAsyncScene(GymScene, this.GymSceneLoaded));
    }

    /// <summary>
    /// The gym scene is a shell: the gym prefab for gymLoadScene is fetched from the bundle loader
    /// by its byte value and instantiated before the callback runs. Only then does the Photon queue
    /// resume.
    /// </summary>
    private void GymSceneLoaded()
    {
        GameObject gymPrefab = MMABundleLoader.GetGym((byte)this.gymLoadScene);
        GymType gymType = UnityEngine.Object.Instantiate(gymPrefab).GetComponent<GymType>();
        if (this.sceneLoadCallback != null)
        {
            this.sceneLoadCallback();
        }
        PhotonNetwork.isMessageQueueRunning = true;
    }

    /// <summary>
    /// Single mode unloads every open scene. The callback runs on the frame after loading
    /// completes.
    /// </summary>
    private IEnumerator LoadAsyncScene(string theScene, DoneLoadingDelegate callback)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(theScene, LoadSceneMode.Single);
        yield return operation;
        callback();
        yield break;
    }

    private LoadingManager.TargetPlatfom platform;

    /// <summary>
    /// Resolved on first read and cached. The Windows editor maps to Android and the macOS editor
    /// to IOS, and any other runtime becomes Unknown. BaseURL uses the enum's name as a path
    /// segment.
    /// </summary>
    public LoadingManager.TargetPlatfom Platform
    {
        get
        {
            if (this.platform == LoadingManager.TargetPlatfom.Undefined)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        this.platform = LoadingManager.TargetPlatfom.Android;
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        this.platform = LoadingManager.TargetPlatfom.IOS;
                        break;
                    case RuntimePlatform.WindowsEditor:
                        this.platform = LoadingManager.TargetPlatfom.Android;
                        break;
                    case RuntimePlatform.OSXEditor:
                        this.platform = LoadingManager.TargetPlatfom.IOS;
                        break;
                    default:
                        this.platform = LoadingManager.TargetPlatfom.Unknown;
                        break;
                }
            }
            return this.platform;
        }
    }

    public void DoStart()
    {
    }
    
    private float currentWWWProgress = 0f;
    private float currentUnzipProgress = 0f;

    /// <summary>
    /// Download progress from 0..1 formatted as a percentage with one decimal. 0.423 shows as
    /// "(42.3%)", and anything from 99.5% up shows as "(100.0%)".
    /// </summary>
    private string currentWWWProgressString
    {
        get
        {            
            var v = this.currentWWWProgress * 100;
            if (v >= 99.5 || v > 100) v = 100;
            return string.Format("({0:0.0}%)", v);
        }
    }
    
    /// <summary>
    /// The same formatting as currentWWWProgressString, applied to the unzip progress reported by
    /// the bundle downloader.
    /// </summary>
    private string currentUnzipProgressString
    {
        get
        {
            var v = this.currentUnzipProgress * 100;
            if (v >= 99.5 || v > 100) v = 100;
            return string.Format("({0:0.0}%)", v);
        }
    }

    /// <summary>
    /// Root of the bundle hosting. The setter ignores assignments, so the value is fixed.
    /// </summary>
    public static string RealyBaseURL { get { return "https://s3.dualstack.eu-central-1.amazonaws.com/mmam/bundles/Beta/"; } set { } }

    /// <summary>
    /// The platform-specific bundle folder, for example the root followed by "Android/".
    /// </summary>
    public string BaseURL
    {
        get
        {            
            return LoadingManager.RealyBaseURL + this.Platform + "/";
        }
        set { }
    }

    /// <summary>
    /// The versions manifest sits at the root, shared by all platforms.
    /// </summary>
    public string VersionsUrl
    {
        get
        {
            return LoadingManager.RealyBaseURL + "local_versions.json";
        }
        set { }
    }
    
    /// <summary>
    /// Downloads bundles with this object as the download progress reporter and UnzipProgress for
    /// the unzip phase. On success DoneLoading is cleared and the server status check starts.
    /// </summary>
    private void StartLoadingBundles()
    {
        this.currentLoading = LoadingManager.LoadingStep.bundles;
        BundleDownloadInternal.Start(delegate
        {
            this.DoneLoading.Value = false;
            this.ConnectToMasterServer(true);
        },
        new Action<string, string>(this.LoadingBundlesFailed), this, (v)=> UnzipProgress(v));
    }

    /// <summary>
    /// UniRx.IProgress&lt;float&gt; callback. It receives both bundle download and storage sync
    /// progress, and LateUpdate picks which to show from currentLoading.
    /// </summary>
    public void Report(float progress)
    {
        this.currentWWWProgress = progress;
    }

    private void UnzipProgress(float progress)
    {
        this.currentUnzipProgress = progress;
    }

    /// <summary>
    /// Logs the failure and offers a retry popup that restarts the whole bundle download. Retries
    /// have no limit.
    /// </summary>
    private void LoadingBundlesFailed(string message, string description)
    {
        LogWriter.currentLogWriter.WriteLog("Fail loading bundles:" + message, description, LogType.Error);
        Singleton<PopupSystem>.Instance.ShowMessagePopup(ScriptLocalization.ErrorMessages.BundlesLoadFailed, delegate
        {
            Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.checking_bundles, 0, false);
            this.StartLoadingBundles();
        }, false);
    }
    
    /// <summary>
    /// Refreshes the splash text every frame for the bundle, storage and storage-saving steps, and
    /// leaves it alone in every other step.
    /// </summary>
    private void LateUpdate()
    {
        switch (this.currentLoading)
        {
            case LoadingManager.LoadingStep.bundles:
                if ((BundleDownloadInternal.DownloaderInfo.downloadStatus == AssetBundleMMA.DownloadStatus.DOWNLOADING ||
                    BundleDownloadInternal.DownloaderInfo.downloadStatus == AssetBundleMMA.DownloadStatus.SAVING))
                {
                    // With no files counted yet, "n of 0" would be shown, so the text is left as
                    // it is.
                    if (BundleDownloadInternal.DownloaderInfo.countAllFiles == 0)
                    {
                        break;
                    }
                    if (BundleDownloadInternal.DownloaderInfo.currentDownloadingIndex == BundleDownloadInternal.DownloaderInfo.countAllFiles)
                    {
                        Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_bundlesComplete, 0, false);
                        break;
                    }
                    // The downloader index is zero-based and the display is one-based: index 2 of
                    // 5 files reads as file 3 of 5.
                    var currentBundleIndex = BundleDownloadInternal.DownloaderInfo.currentDownloadingIndex + 1;
                    if (BundleDownloadInternal.DownloaderInfo.downloadStatus == AssetBundleMMA.DownloadStatus.SAVING)
                    {
                        Splash.ChangeStatusText(string.Format(ScriptLocalization.Screens_Splash.loading_bundlesProgress, currentBundleIndex, BundleDownloadInternal.DownloaderInfo.countAllFiles) + " " + ScriptLocalization.Game_Common.Processing + " " + this.currentUnzipProgressString, 0, false);
                    }
                    else
                    {
                        Splash.ChangeStatusText(string.Format(ScriptLocalization.Screens_Splash.loading_bundlesProgress, currentBundleIndex, BundleDownloadInternal.DownloaderInfo.countAllFiles) + " " + this.currentWWWProgressString, 0, false);
                    }
                    if (BundleDownloadInternal.DownloaderInfo.currentDownloadingIndex == BundleDownloadInternal.DownloaderInfo.countAllFiles)
                    {
                        Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_bundlesComplete, 0, false);
                    }
                }
                break;
            case LoadingManager.LoadingStep.storage:
                // The percentage appears only after download progress passes 10%. Below that the
                // plain storage text is shown, with the last argument set to true.
                if (this.currentWWWProgress > 0.1f)
                {
                    Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_storage + " " + this.currentWWWProgressString, 0, false);
                }
                else
                {
                    Splash.ChangeStatusText(ScriptLocalization.Screens_Splash.loading_storage, 0, true);
                }
                break;
            case LoadingManager.LoadingStep.storageSaving:
                {
                    Splash.ChangeStatusText(ScriptLocalization.Game_Common.Processing, 0, false);
                    break;
                }
        }

    }

    public delegate void DoneLoadingDelegate();

    public delegate void GetFeedDataHandler();

    /// <summary>
    /// The order matters: shouldContinueStep compares steps by ordinal, so reordering these would
    /// change which moves are allowed.
    /// </summary>
    private enum LoadingStep
    {
        undefined,
        storage,
        storageSaving,
        bundles,
        checkingServerStatus,
        masterConnect,
        roomConnect,
        dataLoad,
        loadScene,
        doneLoading,
        reloading
    }

    /// <summary>
    /// These values are the escalation thresholds for ConnectionFailed: below 3 the room is
    /// rejoined, 3 to 6 reload silently, and 7 or more show the connection-lost popup. The levels
    /// in between have no names but are valid values.
    /// </summary>
    private enum ReconnectType
    {
        rejoin_t,
        silent_t = 3,
        full_t = 7
    }

    /// <summary>
    /// Undefined (0) is the default field value and tells the Platform getter to resolve the
    /// runtime again.
    /// </summary>
    public enum TargetPlatfom
    {
        Undefined = 0,
        Android = 1,
        IOS = 2,
        Unknown = 3
    }
}
