/*
 * Asks Android, through AndroidBuddy, for the permissions listed in the inspector and reports the
 * combined outcome. RequestPermissions maps each enum value to its Android permission string,
 * re-subscribes to AndroidBuddy's static events and starts the request. The callback checks every
 * listed permission against the returned results, records the denied ones and raises
 * PermissionCallbackReceived with an overall flag, a don't-ask-again flag and the denied list.
 * PermissionDeniedOnLastRequest reads that list until the next request clears it.
 */
using Signalphire;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Permissions
{
    public class AndroidPermissionRequesterBehaviour : MonoBehaviour
    {
        public event EventHandler<PermissionCallbackEventArgs> PermissionCallbackReceived;

        /// <summary>
        /// Maps each enum value to the string sent to the OS and matched against callback results.
        /// A value missing here is never requested and is counted as denied in the callback.
        /// </summary>
        private readonly IDictionary<AndroidPermissions, string> _permissionToStringMap = new Dictionary<AndroidPermissions, string>
                                                                                          {
                                                                                              { AndroidPermissions.ReadCalendar, "android.permission.READ_CALENDAR" },
                                                                                              { AndroidPermissions.WriteCalendar, "android.permission.WRITE_CALENDAR" },
                                                                                              { AndroidPermissions.ReadContacts, "android.permission.READ_CONTACTS" },
                                                                                              { AndroidPermissions.WriteContacts, "android.permission.WRITE_CONTACTS" },
                                                                                              { AndroidPermissions.GetAccounts, "android.permission.GET_ACCOUNTS" },
                                                                                              { AndroidPermissions.AccessFineLocation, "android.permission.ACCESS_FINE_LOCATION" },
                                                                                              { AndroidPermissions.AccessCoarseLocation, "android.permission.ACCESS_COARSE_LOCATION" },
                                                                                              { AndroidPermissions.RecordAudio, "android.permission.RECORD_AUDIO" },
                                                                                              { AndroidPermissions.Hone, "android.permission.HONE" },
                                                                                              { AndroidPermissions.ReadPhoneState, "android.permission.READ_PHONE_STATE" },
                                                                                              { AndroidPermissions.CallPhone, "android.permission.CALL_PHONE" },
                                                                                              { AndroidPermissions.ReadCallLog, "android.permission.READ_CALL_LOG" },
                                                                                              { AndroidPermissions.WriteCallLog, "android.permission.WRITE_CALL_LOG" },
                                                                                              { AndroidPermissions.AddVoicemail, "android.permission.ADD_VOICEMAIL" },
                                                                                              { AndroidPermissions.UseSip, "android.permission.USE_SIP" },
                                                                                              { AndroidPermissions.ProcessOutgoingCalls, "android.permission.PROCESS_OUTGOING_CALLS" },
                                                                                              { AndroidPermissions.BodySensors, "android.permission.BODY_SENSORS" },
                                                                                              { AndroidPermissions.SendSms, "android.permission.SEND_SMS" },
                                                                                              { AndroidPermissions.ReceiveSms, "android.permission.RECEIVE_SMS" },
                                                                                              { AndroidPermissions.ReadSms, "android.permission.READ_SMS" },
                                                                                              { AndroidPermissions.ReceiveWapPush, "android.permission.RECEIVE_WAP_PUSH" },
                                                                                              { AndroidPermissions.ReceiveMms, "android.permission.RECEIVE_MMS" },
                                                                                              { AndroidPermissions.ReadExternalStorage, "android.permission.READ_EXTERNAL_STORAGE" },
                                                                                              { AndroidPermissions.WriteExternalStorage, "android.permission.WRITE_EXTERNAL_STORAGE" },
                                                                                              { AndroidPermissions.AccessNetworkState, "android.permission.ACCESS_NETWORK_STATE" },
                                                                                              { AndroidPermissions.AccessWifiState, "android.permission.ACCESS_WIFI_STATE" },
                                                                                              { AndroidPermissions.GetTasks, "android.permission.GET_TASKS" },
                                                                                              { AndroidPermissions.Internet, "android.permission.INTERNET" },
                                                                                              { AndroidPermissions.Camera, "android.permission.CAMERA" }
                                                                                          };

        /// <summary>
        /// Returns the same mutable dictionary instance, so a change made through it affects both
        /// the request and the callback.
        /// </summary>
        public IDictionary<AndroidPermissions, string> PermissionsMap
        {
            get { return _permissionToStringMap; }
        }

        /// <summary>
        /// Permissions to request, set in the inspector. Their order and any duplicates carry
        /// through to the request array and the denied list.
        /// </summary>
        [SerializeField]
        private List<AndroidPermissions> _permissions;

        /// <summary>
        /// Records that handlers were added to the static AndroidBuddy events, so OnDestroy removes
        /// them only in that case.
        /// </summary>
        private bool _registeredForPermissionCallback;
        /// <summary>
        /// Filled by the permission callback and emptied at the start of each RequestPermissions
        /// call.
        /// </summary>
        private readonly List<AndroidPermissions> _deniedPermissions = new List<AndroidPermissions>();

        /// <summary>
        /// If the list is empty or wholly unmapped, nothing is requested and no event is raised,
        /// though the denied list is still cleared.
        /// </summary>
        public void RequestPermissions()
        {
            _deniedPermissions.Clear();

            var permissionStringList = GetPermissionStringList();

            if (permissionStringList.Count > 0)
            {
                // Handlers are removed before being added again. Otherwise a second
                // RequestPermissions call would leave two subscriptions and raise
                // PermissionCallbackReceived twice per result.
                if (_registeredForPermissionCallback)
                {
                    AndroidBuddy.OnAndroidPermissionCallback -= AndroidBuddyOnOnAndroidPermissionCallback;
                    AndroidBuddy.OnNullPermission -= AndroidBuddyOnOnNullPermission;
                }

                AndroidBuddy.OnAndroidPermissionCallback += AndroidBuddyOnOnAndroidPermissionCallback;
                AndroidBuddy.OnNullPermission += AndroidBuddyOnOnNullPermission;

                _registeredForPermissionCallback = true;

                AndroidBuddy.Instance.RequestAndroidPermissions(permissionStringList.ToArray());
            }
        }

        /// <summary>
        /// Keeps inspector order and skips enum values that have no map entry. Example: [Camera,
        /// ReadSms] yields [android.permission.CAMERA, android.permission.READ_SMS].
        /// </summary>
        private List<string> GetPermissionStringList()
        {
            var permissionStringList = new List<string>();

            for (int i = 0; i < _permissions.Count; i++)
            {
                AndroidPermissions androidPermission = _permissions[i];

                string permissionString;
                if (_permissionToStringMap.TryGetValue(androidPermission, out permissionString))
                {
                    permissionStringList.Add(permissionString);
                }
            }

            return permissionStringList;
        }

        /// <summary>
        /// When AndroidBuddy raises its null-permission event, the whole request is repeated, which
        /// clears the denied list and re-subscribes first.
        /// </summary>
        private void AndroidBuddyOnOnNullPermission()
        {
            RequestPermissions();
        }

        /// <summary>
        /// Evaluates only the inspector list, not every entry in the results. Example: asking for
        /// Camera and ReadContacts, with Camera granted and ReadContacts denied with
        /// never-ask-again set, gives result false, dontAskAgainChecked true and denied
        /// [ReadContacts].
        /// </summary>
        private void AndroidBuddyOnOnAndroidPermissionCallback(List<AndroidPermissionRequestResult> androidPermissionRequestResults)
        {
            // With an empty list, it returns without raising PermissionCallbackReceived.
            if (_permissions.Count <= 0)
            {
                return;
            }

            var result = true;

            var dontAskAgainChecked = false;

            for (int i = 0; i < _permissions.Count; i++)
            {
                AndroidPermissions askedPermission = _permissions[i];

                if (PermissionsMap.ContainsKey(askedPermission))
                {
                    var permissionString = PermissionsMap[askedPermission];

                    // Takes the first result whose string equals the mapped one; a permission
                    // absent from the results gives null.
                    var permissionResult = androidPermissionRequestResults.Find(x => x.Permission.Equals(permissionString));

                    // A missing result counts as denied, the same as an explicit
                    // PERMISSION_DENIED.
                    if (permissionResult == null ||
                        permissionResult.Status == AndroidBuddyPermissions.NativeAndroidPermissionStatus.PERMISSION_DENIED)
                    {
                        result = false;

                        // ORed across permissions, so one denial with never-ask-again set makes
                        // the flag true; a null result never sets it.
                        dontAskAgainChecked |= permissionResult != null && permissionResult.NeverAskAgain;

                        _deniedPermissions.Add(askedPermission);
                    }
                }
                else
                {
                    // Unmapped values were never requested, so here they always count as denied.
                    result = false;

                    _deniedPermissions.Add(askedPermission);
                }
            }

            // The denied list is copied to an array, so later clears do not change what listeners
            // received.
            PermissionCallbackReceived.Raise(this, new PermissionCallbackEventArgs(result, dontAskAgainChecked, _deniedPermissions.ToArray()));
        }

        /// <summary>
        /// Answers from the most recent callback. Before any callback, or just after
        /// RequestPermissions clears the list, it returns false for every permission.
        /// </summary>
        public bool PermissionDeniedOnLastRequest(AndroidPermissions permission)
        {
            return _deniedPermissions.Contains(permission);
        }

        private void OnDestroy()
        {
            if (_registeredForPermissionCallback)
            {
                AndroidBuddy.OnAndroidPermissionCallback -= AndroidBuddyOnOnAndroidPermissionCallback;
                AndroidBuddy.OnNullPermission -= AndroidBuddyOnOnNullPermission;
            }
        }
    }
}
