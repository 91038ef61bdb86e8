// Stand-in for the Facebook SDK (Facebook.Unity) sign-in: no network. A sign-in succeeds with a stand-in
// account id derived from the device id.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static string UserId { get; private set; }

        public static void Init(Action onInitComplete)
        {
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogIn(Action<bool> callback)
        {
            UserId = "fb-" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            if (callback != null) callback(true);
        }
    }
}
