/*
 * Whenever the app regains focus, calls the inherited OnReported with empty arguments, but only if
 * AndroidBuddy reports both write and read external storage permissions as granted. It can report
 * on every focus regain.
 */
using ModulePresentationV2;
using System;
using Signalphire;

namespace Permissions
{
    public class ReportStoragePermissionsGrantedOnUnbackgroundedBehaviour : AbstractMonitorBehaviour
    {
        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                // Both statuses are queried on each focus gain; if only one is granted, nothing is
                // reported.
                var write =
                    AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.WRITE_EXTERNAL_STORAGE") ==
                        AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED;

                var read =
                    AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.READ_EXTERNAL_STORAGE") ==
                        AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED;

                if (write && read)
                {
                    OnReported(EventArgs.Empty);
                }
            }
        }
    }
}
