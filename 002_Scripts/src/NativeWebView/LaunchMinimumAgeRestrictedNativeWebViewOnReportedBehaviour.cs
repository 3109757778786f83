/*
 * Opens a local page in the native web view each time the monitor reports, choosing between two
 * files in streaming assets based on the stored age gate result. Awake subscribes to Reported and
 * OnDestroy removes the same handler, so the object stops reacting once it is destroyed.
 */
using System;
using UnityEngine;
using ModulePresentationV2;

namespace NativeWebView
{
    /// <summary>
    /// Nativeweb view bridge behaviour that only launches native webview if the atleast minimum age is confirmed.
    /// </summary>
    public class LaunchMinimumAgeRestrictedNativeWebViewOnReportedBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private NativeWebViewBridgeBehaviour _nativeBridge;
        [SerializeField]
        [Attributes.Require]
        private AbstractMonitorBehaviour _monitor;
        [SerializeField]
        [Attributes.Require]
        private Settings.AgeGateSettingsStorageBehaviour _ageGateSettingsStorage;

        [SerializeField]
        private string _underageFilename;
        [SerializeField]
        private string _oldEnoughFilename;

        private void Awake()
        {
            if (_monitor != null)
            {
                _monitor.Reported += LaunchWebView;
            }
        }

        private void LaunchWebView(object sender, EventArgs e)
        {
            // The age setting is read at each report rather than at Awake, so a change to the
            // stored setting affects the next launch.
            if (_ageGateSettingsStorage.IsMinimumAgeOrOlder)
            {
                _nativeBridge.LaunchWebView(Application.streamingAssetsPath, _oldEnoughFilename);
            }
            else
            {
                _nativeBridge.LaunchWebView(Application.streamingAssetsPath, _underageFilename);
            }
        }

        private void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= LaunchWebView;
            }
        }
    }
}
