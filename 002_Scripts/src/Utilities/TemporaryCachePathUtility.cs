/*
 * Holds a process-wide cache directory path that stays null until set.
 * InitializeTemporaryCachePath sets it to Unity's temporary cache path. The reinitialize method
 * replaces it with a "cache" folder beside the app's external files directory, but only when
 * Android read and write external storage permissions are both granted.
 */
using System.IO;
using Signalphire;
using static Signalphire.AndroidBuddyPermissions;
using UnityEngine;
namespace Utilities
{
    public static class TemporaryCachePathUtility
    {
        
        public static string TemporaryCachePath { get; private set; }

        public static void InitializeTemporaryCachePath()
        {
            TemporaryCachePath = Application.temporaryCachePath;
            Debug.LogFormat("Initializing TemporaryCachePath to {0}", TemporaryCachePath);
        }

        public static void ReinitializeTemporaryCachePathWithExternalStoragePermission()
        {
            // Both permissions must report granted; otherwise the earlier path is kept unchanged.
            var writeAccess = AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.WRITE_EXTERNAL_STORAGE")
                        == StatusResponse.PERMISSION_RESPONSE_GRANTED;
            var readAccess = AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.READ_EXTERNAL_STORAGE")
                        == StatusResponse.PERMISSION_RESPONSE_GRANTED;

            if (writeAccess && readAccess)
            {
                using (AndroidJavaClass mainPlayerUnityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject mainMainActivity = mainPlayerUnityActivity.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaObject streamingCacheObject = mainMainActivity.Call<AndroidJavaObject>("getExternalFilesDir", null))
                {
                    string pathString = streamingCacheObject.Call<string>("getCanonicalPath");
                    // The canonical path normally ends in "files", so "/storage/app/files" is
                    // trimmed to "/storage/app/" and combined into "/storage/app/cache".
                    if (pathString.EndsWith("files"))
                    {
                        pathString = pathString.Substring(0, pathString.Length - "files".Length);
                    }
                    TemporaryCachePath = Path.Combine(path1: pathString, path2: "cache");
                    Debug.LogFormat("Reinitializing TemporaryCachePath to {0}", TemporaryCachePath);
                }
            }
        }
    }
}
