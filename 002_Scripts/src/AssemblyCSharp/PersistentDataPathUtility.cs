/*
 * Finds a writable data directory. On Android it asks the Java android.os.Environment class for
 * the external storage directory through Unity's JNI wrappers; on every other platform it returns
 * Application.persistentDataPath.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public static class PersistentDataPathUtility
    {
        public static string PersistentDataPath
        {
            get
            {
                if(IsAndroid())
                {
                    return GetPathFromAndroid();
                }

                return Application.persistentDataPath;
            }
        }

        private static string GetPathFromAndroid()
        {
            string filesDir;

            // The path is looked up again on each property read, and these using blocks dispose
            // both Java proxy objects every time.
            using(var environmentClass = 
                new AndroidJavaClass("android.os.Environment"))
            {
                using(AndroidJavaObject externalFilesDir = 
                    environmentClass.CallStatic<AndroidJavaObject>(
                        "getExternalStorageDirectory"))
                {
                    filesDir = externalFilesDir.Call<string>("getPath");
                }
            }

            return filesDir;
        }

        private static bool IsAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }
    }
}
