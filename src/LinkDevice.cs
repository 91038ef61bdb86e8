using System.Collections;
using I2.Loc;
using UnityEngine;

namespace Common.Utils
{
    /// <summary>
    /// The settings' link-device popup. A player not signed in is told that signing in is not available, and the popup closes.
    /// </summary>
    public class LinkDevice : MonoBehaviour
    {
        public IEnumerator NotLoggedIn()
        {
            yield return null;
            Singleton<PopupSystem>.Instance.ShowMessagePopup(ScriptLocalization.Screens_Settings.authNotAvailable);
            Destroy(gameObject);
        }
    }
}
