/*
 * NodeCanvas condition that passes when AndroidBuddy reports coarse location permission as granted
 * at check time; fine location is not consulted.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Signalphire;

namespace Permissions
{
    [Category("Sytavan/Permissions")]
    public class LocationPermissionGrantedConditionTask : ConditionTask
    {
        protected override bool OnCheck()
        {
            var status =
                AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.ACCESS_COARSE_LOCATION");


            return status == AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED;
        }
    }
}
