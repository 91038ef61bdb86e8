using System;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Common.Types;
using CustomNetwork.Operations;
using Facebook.Unity;
using GameServices;
using UnityEngine;

/// <summary>
/// One way of signing in (guest device id, Facebook, platform game service) and the token the game server gets.
/// </summary>
public class Credential
{
    /// <summary>
    /// The token is read back from PlayerPrefs under "Token_" plus the kind's name. It is null when
    /// nothing was stored, and callers then regenerate it.
    /// </summary>
    public Credential(LoginInfoKind loginInfoKind)
    {
        LoginInfoKind = loginInfoKind;
        Token = PlayerPrefs.GetString("Token_" + loginInfoKind, null);
    }

    public LoginInfoKind LoginInfoKind { get; private set; }

    /// <summary>The account id the server knows this sign-in by.</summary>
    public string UserId { get; set; }

    public string Token { get; private set; }

    /// <summary>
    /// Logged in means a non-empty UserId. LogOut and failed sign-ins set it to null.
    /// </summary>
    public bool IsLoggedIn
    {
        get { return !string.IsNullOrEmpty(UserId); }
    }

    public void RegenerateToken(Action<bool> onDone)
    {
        // A new random GUID, written in "N" format as 32 hex digits without hyphens. It is saved
        // per kind, so it survives restarts. onDone always receives true.
        Token = Guid.NewGuid().ToString("N");
        PlayerPrefs.SetString("Token_" + LoginInfoKind, Token);
        if (onDone != null) onDone(true);
    }

    /// <summary>Whether this way of signing in can be used here: Facebook once its SDK is up, the platform's own game service.</summary>
    public bool IsAvailable
    {
        get
        {
            switch (LoginInfoKind)
            {
                case LoginInfoKind.Facebook:
                    return FB.IsInitialized;
                case LoginInfoKind.GooglePlay:
                case LoginInfoKind.IosCircle:
                    // Each game service is available only on its own platform: IosCircle on
                    // iPhone, GooglePlay everywhere else.
                    return LoginInfoKind == CredentialsManager.GameServiceLoginType;
                default:
                    return true;
            }
        }
    }
}

/// <summary>
/// Signs the player in: as a guest with the device id, or through Facebook or the platform game service.
/// </summary>
public static class CredentialsManager
{
    private const string ActiveKindKey = "ActiveLoginKind";
    private const string DeviceIdKey = "DeviceId";
    private const string SyncOnLoadKey = "SyncOnNextLoad";
    private const string LocalLoginnedKey = "LocalLoginned_";

    private static readonly Dictionary<LoginInfoKind, Credential> credentials = new Dictionary<LoginInfoKind, Credential>();

    public static bool ShouldForceLogin = true;

    /// <summary>Set when the server refuses the user (a ban): no reconnect is tried.</summary>
    public static bool IsConnectionBlocked { get; set; }

    /// <summary>Set when the server rejects the credentials.</summary>
    public static bool IsAuthFailed { get; set; }

    public static LoginInfoKind GameServiceLoginType
    {
        // Every platform other than iPhone, the editor included, counts as GooglePlay.
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? LoginInfoKind.IosCircle : LoginInfoKind.GooglePlay; }
    }

    public static LoginInfoKind ActiveInfoKind
    {
        // Stored as the enum's int value, with Guest when nothing is saved. Renumbering
        // LoginInfoKind would change what saved values mean.
        get { return (LoginInfoKind)PlayerPrefs.GetInt(ActiveKindKey, (int)LoginInfoKind.Guest); }
        set { PlayerPrefs.SetInt(ActiveKindKey, (int)value); }
    }

    public static Credential ActiveCredential
    {
        get { return Get(ActiveInfoKind); }
    }

    public static string DeviceId
    {
        get
        {
            // The first id read is saved and then always read back. It therefore stays fixed even
            // if SystemInfo later reports another one.
            string deviceId = PlayerPrefs.GetString(DeviceIdKey, null);
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = SystemInfo.deviceUniqueIdentifier;
                PlayerPrefs.SetString(DeviceIdKey, deviceId);
            }
            return deviceId;
        }
    }

    /// <summary>
    /// Creates one Credential per kind on first request and shares it. A UserId set through one
    /// caller is seen by all.
    /// </summary>
    public static Credential Get(LoginInfoKind loginInfoKind)
    {
        Credential credential;
        if (!credentials.TryGetValue(loginInfoKind, out credential))
        {
            credential = new Credential(loginInfoKind);
            credentials.Add(loginInfoKind, credential);
        }
        return credential;
    }

    public static void Init(Action onDone)
    {
        // The guest signs in with the device id. Its token is made once and then kept.
        Credential guest = Get(LoginInfoKind.Guest);
        guest.UserId = DeviceId;
        if (guest.Token == null)
        {
            guest.RegenerateToken(null);
        }
        Zadzen.Logger.Log.i("[CredentialsManager] Device id - " + guest.UserId + ", active login - " + ActiveInfoKind);
        FB.Init(onDone);
    }

    public static void Login(LoginInfoKind loginInfoKind, Action<bool> loginResult, bool setActive = false)
    {
        Credential credential = Get(loginInfoKind);
        // On success, a credential without a token gets one, and setActive makes this kind the
        // active one. A failure leaves the active kind unchanged. loginResult may be null.
        Action<bool> done = delegate (bool succeed)
        {
            Zadzen.Logger.Log.i("[CredentialsManager] Login " + loginInfoKind + " - " + succeed);
            if (succeed && credential.Token == null)
            {
                credential.RegenerateToken(null);
            }
            if (succeed && setActive)
            {
                ActiveInfoKind = loginInfoKind;
            }
            if (loginResult != null) loginResult(succeed);
        };
        switch (loginInfoKind)
        {
            case LoginInfoKind.Facebook:
                FB.LogIn(succeed =>
                {
                    // A failed sign-in clears the user id, so IsLoggedIn turns false.
                    credential.UserId = succeed ? FB.UserId : null;
                    done(succeed);
                });
                break;
            case LoginInfoKind.GooglePlay:
            case LoginInfoKind.IosCircle:
                PlatformGameService.Authenticate(succeed =>
                {
                    credential.UserId = succeed ? PlatformGameService.UserId : null;
                    done(succeed);
                });
                break;
            default:
                // Guest and any other kind always succeed, using the device id.
                credential.UserId = DeviceId;
                done(true);
                break;
        }
    }

    /// <summary>An account sync asked for before a re-login runs once, on the next load.</summary>
    public static void CheckSyncOnLoad()
    {
        if (!PlayerPrefs.HasKey(SyncOnLoadKey))
        {
            return;
        }
        LoginInfoKind loginInfoKind = (LoginInfoKind)PlayerPrefs.GetInt(SyncOnLoadKey);
        Zadzen.Logger.Log.i("[CredentialsManager] Sync on load of " + loginInfoKind);
        // The key is deleted before the sync is sent, so a failed sync is not retried on the
        // following load. The sync runs only if the kind is logged in by now.
        PlayerPrefs.DeleteKey(SyncOnLoadKey);
        if (Get(loginInfoKind).IsLoggedIn)
        {
            SyncAccount(loginInfoKind, null);
        }
    }

    public static void ShowVersionUpdatePopup()
    {
        // The popup's button quits the application.
        Singleton<PopupSystem>.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Get("ErrorMessages/ForceUpdate"), Application.Quit, false);
    }

    /// <summary>Signs out of a way of signing in; signOutOfService false only forgets it here, the service stays signed in.</summary>
    public static void LogOut(LoginInfoKind loginInfoKind, bool signOutOfService = true)
    {
        // Facebook signs out of the SDK, any other non-guest kind out of the platform game
        // service, and Guest out of nothing. The user id is cleared in every case.
        if (signOutOfService && loginInfoKind == LoginInfoKind.Facebook)
        {
            FB.LogOut();
        }
        else if (signOutOfService && loginInfoKind != LoginInfoKind.Guest)
        {
            PlatformGameService.SignOut();
        }
        Get(loginInfoKind).UserId = null;
        Zadzen.Logger.Log.i("[CredentialsManager] Logout " + loginInfoKind);
    }

    /// <summary>The sign-ins kept on this device besides the active one (PlayerPrefs).</summary>
    public static void SetLocalLoggedIn(LoginInfoKind loginInfoKind, bool loggedIn)
    {
        // Stored as 1 or 0 under the prefix plus the kind's name. A kind never set reads as 0.
        PlayerPrefs.SetInt(LocalLoginnedKey + loginInfoKind, loggedIn ? 1 : 0);
    }

    public static bool IsLocalLoggedIn(LoginInfoKind loginInfoKind)
    {
        return PlayerPrefs.GetInt(LocalLoginnedKey + loginInfoKind, 0) == 1;
    }

    public static LoginInfoKind? GetLocalFirstLoggedIn()
    {
        // Goes through the kinds in ascending value order and returns the first non-guest kind
        // marked as signed in. Returns null when there is none.
        foreach (LoginInfoKind loginInfoKind in Enum.GetValues(typeof(LoginInfoKind)))
        {
            if (loginInfoKind != LoginInfoKind.Guest && IsLocalLoggedIn(loginInfoKind))
            {
                return loginInfoKind;
            }
        }
        return null;
    }

    /// <summary>The account (user id, manager, gym) the server has for a sign-in.</summary>
    public static void GetAccountInfo(Credential credential, Action<GetAccountInfoResponse> onInfo, Zadzen.Operations.CustomOperations.FailCallback onFail)
    {
        // onInfo is invoked directly, so it must not be null.
        GetAccountInfoOp.SendRequest(response => onInfo(response), new GetAccountInfoRequest(credential.LoginInfoKind, credential.UserId), onFail);
    }

    /// <summary>Joins a sign-in to the account now signed in, so that it carries this progress.</summary>
    public static void SyncAccount(LoginInfoKind loginInfoKind, Action<bool> onResult)
    {
        Credential credential = Get(loginInfoKind);
        // onResult may be null. It gets true on success, and false on any fail code, which is
        // logged.
        SyncAccountOp.SendRequest(response => { if (onResult != null) onResult(true); }, new SyncAccountRequest(loginInfoKind, credential.UserId), code =>
        {
            Zadzen.Logger.Log.e("[CredentialsManager] Sync of " + loginInfoKind + " failed: " + code);
            if (onResult != null) onResult(false);
        });
    }

    /// <summary>The previous sign-in joins the account signed in on the next load (CheckSyncOnLoad).</summary>
    public static void SetSyncOnNextLoad(LoginInfoKind loginInfoKind)
    {
        // Only one kind can wait for a sync; a later call replaces it.
        PlayerPrefs.SetInt(SyncOnLoadKey, (int)loginInfoKind);
    }

    /// <summary>A sign-in's profile picture; none is loaded, so the default picture stays.</summary>
    public static void GetUserImage(LoginInfoKind loginInfoKind, Action<Texture2D> onImage)
    {
    }
}
