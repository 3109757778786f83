/*
 * A Unity bridge that opens web pages through an Android plugin. Each of the three public launch
 * methods first registers the dismiss callback, then turns the folder and file name into a path
 * the plugin can load, then calls a Java class over JNI. On Android the file is first copied out
 * of the package into persistent storage. The static Dismissed event is raised from
 * DismissCallReceived and is shared by all instances, and OnDestroy undoes the registration only
 * if a launch has happened.
 */
using System;
using UnityEngine;

namespace NativeWebView
{
    public class NativeWebViewBridgeBehaviour : MonoBehaviour, INativeWebViewBridge {


        public void LaunchWebView(string path, string fileName)
        {
            RegisterDismissCallback();
            var localPath = GetLocalPathForFile(path, fileName);
            _launchWebView(localPath);
        }

        public void LaunchWebViewWithURL(string url,string path, string filename)
        {
            RegisterDismissCallback();
            var localPath = GetLocalPathForFile(path, filename);
            _launchWebViewWithUrl(url,localPath);
        }

        public void LaunchWebViewFragment(string path, string fileName, string url = null)
        {
            RegisterDismissCallback();
            var localPath = GetLocalPathForFile(path, fileName);
            _launchWebViewFragment(localPath, fileName, url);
        }

        private string GetLocalPathForFile(string path, string fileName)
        {
            var localPath = string.Empty;
            localPath = System.IO.Path.Combine(path, fileName);

            if (Application.platform == RuntimePlatform.Android)
            {
                var persistentDataPath = AssemblyCSharp.PersistentDataPathUtility.PersistentDataPath + "/";

                var fileReader = new WWW(localPath);
                // Spins until the read completes, so the bytes exist before they are written.
                while (!fileReader.isDone) { }
                System.IO.File.WriteAllBytes(persistentDataPath + fileName, fileReader.bytes);

                localPath = "file://" + persistentDataPath + fileName;
                return localPath;
            }

            return localPath;
        }

        private static void _launchWebView(string Path)
        {
			// The activity comes from UnityPlayer.currentActivity, and each using block releases
			// its Java reference once the call returns.
			using (var androidJavaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject> ("currentActivity")) {
					using (var jo = new AndroidJavaClass ("com.ixdenodev.androidtoswebview.WebViewActivity")) {
						jo.CallStatic ("StartWebViewActivity", androidJavaObject, Path, false);
					}
				}
			}
        }
        private static void _launchWebViewWithUrl(string url, string path)
        {
			using (var androidJavaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject> ("currentActivity")) {
					using (var jo = new AndroidJavaClass ("com.ixdenodev.androidtoswebview.WebViewActivity")) {
						// The URL is passed before the local path, unlike in the path-only call
						// above.
						jo.CallStatic ("StartWebViewActivity",androidJavaObject, url, path, false);
					}
				}
			}
        }

        private static void _launchWebViewFragment(string path, string filename, string url=null)
        {
			using (var unityWebViewFragment = new AndroidJavaClass("com.ixdenodev.androidtoswebview.UnityWebViewFragment")) {
				using (var fragment = unityWebViewFragment.CallStatic<AndroidJavaObject> ("CreateFragmentOnUnityActivity")) {
					fragment.Call ("InitializeWebPath", url, path, false);
				}
			}
		}

        private delegate void DismissHandler();

        /// <summary>
        /// MonoPInvokeCallback lets native code call this static method in AOT builds; it raises
        /// Dismissed with a null sender.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(DismissHandler))]
        private static void DismissCallReceived()
        {
            if (Dismissed != null)
            {
                Dismissed(null, EventArgs.Empty);
            }
        }

        private static void _registerDismissHandler(DismissHandler callback)
        {
        }

        private static void _unregisterDismissHandler(DismissHandler callback)
        {
        }

        public static event EventHandler<EventArgs> Dismissed;

        private bool _registeredForDismissCallback = false;

        private void RegisterDismissCallback()
        {
            _registerDismissHandler(DismissCallReceived);
            _registeredForDismissCallback = true;
        }

        private void UnregisterDismissCallback()
        {
            _unregisterDismissHandler(DismissCallReceived);
            _registeredForDismissCallback = false;
        }

        private void OnDestroy()
        {
            if (_registeredForDismissCallback)
            {
                UnregisterDismissCallback();
            }
        }
    }
}
