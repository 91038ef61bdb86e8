// Stand-in for the platform game service sign-in (Google Play Games / Game Center): no network. A sign-in
// succeeds with a stand-in account id derived from the device id, unless a host refuses it (RefuseSignIn).
using System;

namespace GameServices
{
    public static class PlatformGameService
    {
        public static string UserId { get; private set; }

        // Set by a host to stand for a refused or failed sign-in.
        public static bool RefuseSignIn;

        public static void Authenticate(Action<bool> callback)
        {
            UserId = RefuseSignIn ? null : "gs-" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (callback != null) callback(!RefuseSignIn);
        }

        public static void SignOut()
        {
            UserId = null;
        }
    }
}
