// Stand-in for the Signalphire Android Buddy plug-in's permission enums and request result.
namespace Signalphire
{
    public static class AndroidBuddyPermissions
    {
        /// <summary>
        /// Answer of a status query. PackagePermissionGranted is another name for
        /// PERMISSION_RESPONSE_GRANTED; the app spells it both ways.
        /// </summary>
        public enum StatusResponse
        {
            PERMISSION_RESPONSE_DENIED = 0,
            PERMISSION_RESPONSE_GRANTED = 1,
            PackagePermissionGranted = PERMISSION_RESPONSE_GRANTED
        }

        /// <summary>Outcome of one permission in a request.</summary>
        public enum NativeAndroidPermissionStatus
        {
            PERMISSION_DENIED = 0,
            PERMISSION_GRANTED = 1
        }
    }

    public class AndroidPermissionRequestResult
    {
        public AndroidPermissionRequestResult(string permission, AndroidBuddyPermissions.NativeAndroidPermissionStatus status, bool neverAskAgain)
        {
            Permission = permission;
            Status = status;
            NeverAskAgain = neverAskAgain;
        }

        /// <summary>The manifest name, e.g. "android.permission.CAMERA".</summary>
        public string Permission { get; private set; }

        public AndroidBuddyPermissions.NativeAndroidPermissionStatus Status { get; private set; }

        /// <summary>True when the user also ticked "don't ask again".</summary>
        public bool NeverAskAgain { get; private set; }
    }
}
