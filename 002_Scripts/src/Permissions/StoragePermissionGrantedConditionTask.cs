/*
 * NodeCanvas condition that passes only when AndroidBuddy reports both write and read external
 * storage permissions as granted at check time. If either status is anything other than granted,
 * the condition fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Signalphire;

namespace Permissions
{
    [Category("Sytavan/Permissions")]
    public class StoragePermissionGrantedConditionTask : ConditionTask
    {
        protected override bool OnCheck()
        {
            var write =
                AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.WRITE_EXTERNAL_STORAGE") ==
                    AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED;

            var read =
                AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.READ_EXTERNAL_STORAGE") ==
                    AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED;

            return write && read;
        }
    }
}
