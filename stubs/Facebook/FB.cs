// Stand-in for the Facebook SDK (Facebook.Unity) sign-in: no network. A sign-in succeeds with a stand-in
// account id derived from the device id, unless a host refuses it (RefuseLogIn, the player saying no).
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static string UserId { get; private set; }

        public static bool IsInitialized { get; private set; }

        // Set by a host to stand for a refused or failed sign-in.
        public static bool RefuseLogIn;

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogIn(Action<bool> callback)
        {
            UserId = RefuseLogIn ? null : "fb-" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (callback != null) callback(!RefuseLogIn);
        }

        public static void LogOut()
        {
            UserId = null;
        }
    }
}
