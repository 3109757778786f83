// Stand-in for the Signalphire Android Buddy plug-in (runtime permissions). It answers as the
// device would. Off Android there are no runtime permissions: every status query and every request
// says granted. On Android it keeps each permission's state: a status query says denied until a
// request for that permission was answered granted, and stays granted after. A request is answered
// on the next frame, as the system dialog would be, with what the person holding the phone chooses:
// GrantsRequests (not part of the real plug-in; a test or a host sets it), denied unless set,
// never marked "never ask again". The state and the setting live on the instance, which
// EngineHost.Reset destroys with every other object, so each run starts from a phone that has
// granted nothing.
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
        private readonly HashSet<string> _granted = new HashSet<string>();

        /// <summary>
        /// Not part of the real plug-in: whether the person holding the phone grants what a request
        /// asks on Android. False (denied) unless set.
        /// </summary>
        public bool GrantsRequests { get; set; }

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
            return Application.platform != RuntimePlatform.Android || _granted.Contains(permission)
                ? AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED
                : AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_DENIED;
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
                var granted = GrantsRequests || GetAndroidPermissionStatus(permission) == AndroidBuddyPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED;
                results.Add(new AndroidPermissionRequestResult(permission, granted
                    ? AndroidBuddyPermissions.NativeAndroidPermissionStatus.PERMISSION_GRANTED
                    : AndroidBuddyPermissions.NativeAndroidPermissionStatus.PERMISSION_DENIED, false));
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
                foreach (var result in results)
                {
                    if (result.Status == AndroidBuddyPermissions.NativeAndroidPermissionStatus.PERMISSION_GRANTED)
                    {
                        _granted.Add(result.Permission);
                    }
                }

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
