// Stand-in for the platform game service sign-in (Google Play Games / Game Center): no network. A sign-in
// succeeds with a stand-in account id derived from the device id.
using System;

namespace GameServices
{
    public static class PlatformGameService
    {
        public static string UserId { get; private set; }

        public static void Authenticate(Action<bool> callback)
        {
            UserId = "gs-" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (callback != null) callback(true);
        }

        public static void SignOut()
        {
            UserId = null;
        }
    }
}
