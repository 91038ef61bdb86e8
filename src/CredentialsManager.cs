using System;
using System.Collections.Generic;
using Common.Types;
using Facebook.Unity;
using GameServices;
using UnityEngine;

/// <summary>
/// One way of signing in (guest device id, Facebook, platform game service) and the token the game server gets.
/// </summary>
public class Credential
{
    public Credential(LoginInfoKind loginInfoKind)
    {
        LoginInfoKind = loginInfoKind;
        Token = PlayerPrefs.GetString("Token_" + loginInfoKind, null);
    }

    public LoginInfoKind LoginInfoKind { get; private set; }

    /// <summary>The account id the server knows this sign-in by.</summary>
    public string UserId { get; set; }

    public string Token { get; private set; }

    public bool IsLoggedIn
    {
        get { return !string.IsNullOrEmpty(UserId); }
    }

    public void RegenerateToken(Action<bool> onDone)
    {
        Token = Guid.NewGuid().ToString("N");
        PlayerPrefs.SetString("Token_" + LoginInfoKind, Token);
        if (onDone != null) onDone(true);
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

    private static readonly Dictionary<LoginInfoKind, Credential> credentials = new Dictionary<LoginInfoKind, Credential>();

    public static bool ShouldForceLogin = true;

    /// <summary>Set when the server refuses the user (a ban): no reconnect is tried.</summary>
    public static bool IsConnectionBlocked { get; set; }

    /// <summary>Set when the server rejects the credentials.</summary>
    public static bool IsAuthFailed { get; set; }

    public static LoginInfoKind GameServiceLoginType
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? LoginInfoKind.IosCircle : LoginInfoKind.GooglePlay; }
    }

    public static LoginInfoKind ActiveInfoKind
    {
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
            string deviceId = PlayerPrefs.GetString(DeviceIdKey, null);
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = SystemInfo.deviceUniqueIdentifier;
                PlayerPrefs.SetString(DeviceIdKey, deviceId);
            }
            return deviceId;
        }
    }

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
        Zadzen.Logger.Log.i("[CredentialsManager] Sync on load of " + (LoginInfoKind)PlayerPrefs.GetInt(SyncOnLoadKey));
        PlayerPrefs.DeleteKey(SyncOnLoadKey);
    }

    public static void ShowVersionUpdatePopup()
    {
        Singleton<PopupSystem>.Instance.ShowMessagePopup(I2.Loc.ScriptLocalization.Get("ErrorMessages/ForceUpdate"), Application.Quit, false);
    }
}
