// Stand-in for the Signalphire Android Buddy plug-in (runtime permissions). It answers as a
// device that denies every permission: each status query says denied, and each request is
// answered on the next frame with every permission denied (not marked "never ask again").
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Signalphire
{
    public class AndroidBuddy : MonoBehaviour
    {
        private static AndroidBuddy _instance;

        private readonly List<List<AndroidPermissionRequestResult>> _pendingAnswers = new List<List<AndroidPermissionRequestResult>>();
        private int _pendingNullAnswers;

        /// <summary>Raised with one result per requested permission.</summary>
        public static event Action<List<AndroidPermissionRequestResult>> OnAndroidPermissionCallback;

        /// <summary>Raised when a request named no permission.</summary>
        public static event Action OnNullPermission;

        /// <summary>
        /// Made on first use, on a hidden object that survives scene loads.
        /// </summary>
        public static AndroidBuddy Instance
        {
            get
            {
                if (_instance == null)
                {
                    var host = new GameObject("AndroidBuddy");
                    DontDestroyOnLoad(host);
                    _instance = host.AddComponent<AndroidBuddy>();
                }

                return _instance;
            }
        }

        public AndroidBuddyPermissions.StatusResponse GetAndroidPermissionStatus(string permission)
        {
            return AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_DENIED;
        }

        /// <summary>
        /// Queues the user's answer, delivered on the next frame as the system dialog would be.
        /// </summary>
        public void RequestAndroidPermissions(string[] permissions)
        {
            if (permissions == null || permissions.Length == 0)
            {
                _pendingNullAnswers++;
                return;
            }

            var results = new List<AndroidPermissionRequestResult>();
            foreach (var permission in permissions)
            {
                results.Add(new AndroidPermissionRequestResult(permission, AndroidBuddyPermissions.NativeAndroidPermissionStatus.PERMISSION_DENIED, false));
            }

            _pendingAnswers.Add(results);
        }

        /// <summary>
        /// Opens the app's settings page; on the stand-in device that only logs, and nothing changes.
        /// </summary>
        public void GotoAppSettings()
        {
            Debug.Log("AndroidBuddy: opening the app settings page");
        }

        private void Update()
        {
            var answers = _pendingAnswers.ToArray();
            var nullAnswers = _pendingNullAnswers;
            _pendingAnswers.Clear();
            _pendingNullAnswers = 0;

            foreach (var results in answers)
            {
                var handler = OnAndroidPermissionCallback;
                if (handler != null)
                {
                    handler(results);
                }
            }

            for (var i = 0; i < nullAnswers; i++)
            {
                var handler = OnNullPermission;
                if (handler != null)
                {
                    handler();
                }
            }
        }
    }
}
