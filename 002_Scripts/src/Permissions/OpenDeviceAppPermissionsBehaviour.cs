/*
 * Exposes AndroidBuddy's jump to the app's system settings screen as a callable method.
 */
using Signalphire;
using UnityEngine;

namespace Permissions
{
    public class OpenDeviceAppPermissionsBehaviour : MonoBehaviour
    {
        public void OpenDeviceAppSettings()
        {
            AndroidBuddy.Instance.GotoAppSettings();
        }
    }
}
