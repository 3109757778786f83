/*
 * Opens an Android store page. It fetches Unity's current activity, asks a Java helper class to
 * build an intent from the given string, and starts that activity with the intent.
 */
using UnityEngine;

namespace RateMeDialog
{
    public class GooglePlayStoreLauncher : IStoreLauncher
    {
        public void LaunchStore(string url)
        {
            // Each using block disposes its Java proxy when it finishes, releasing the underlying
            // Java references in reverse order of creation.
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (var storePageLauncher = new AndroidJavaClass("com.ixdenodev.storepagelauncher.StorePageLauncher"))
                    {
                        using (var intent = storePageLauncher.CallStatic<AndroidJavaObject>("launchStorePageURL", url))
                        {
                            currentActivity.Call("startActivity", intent);
                        }
                    }
                }
            }
        }
    }
}
