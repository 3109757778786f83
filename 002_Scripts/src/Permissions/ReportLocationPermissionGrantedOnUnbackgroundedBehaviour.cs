/*
 * Whenever the app regains focus, checks whether coarse location permission is now granted and, if
 * so, calls the inherited OnReported with empty arguments. It can report on every focus regain.
 */
using ModulePresentationV2;
using System;
using Signalphire;

namespace Permissions
{
    public class ReportLocationPermissionGrantedOnUnbackgroundedBehaviour : AbstractMonitorBehaviour
    {
        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                AndroidBuddyPermissions.StatusResponse response =
                    AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.ACCESS_COARSE_LOCATION");

                if (response == AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED)
                {
                    OnReported(EventArgs.Empty);
                }
            }
        }
    }
}
