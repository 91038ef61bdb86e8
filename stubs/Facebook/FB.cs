// Stand-in for the Facebook SDK (Facebook.Unity) sign-in: no network. A sign-in succeeds with a stand-in
// account id derived from the device id; sign-out signs out.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        public static string UserId { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogIn(Action<bool> callback)
        {
            IsLoggedIn = true;
            UserId = "fb-" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (callback != null) callback(true);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
            UserId = null;
        }
    }
}
