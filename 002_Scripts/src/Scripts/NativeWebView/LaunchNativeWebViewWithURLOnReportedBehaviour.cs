/*
 * Opens the native web view with a serialized URL and a local file from streaming assets every
 * time the monitor reports. Awake subscribes without a null check, so the monitor must be
 * assigned; OnDestroy unsubscribes only if the monitor still exists.
 */
using System;
using UnityEngine;
using ModulePresentationV2;
using NativeWebView;
using ConditionsV2;

namespace Scripts.NativeWebView
{
    public class LaunchNativeWebViewWithURLOnReportedBehaviour: MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private global::NativeWebView.NativeWebViewBridgeBehaviour _nativeBridge;
        [SerializeField]
        [Attributes.Require]
        private AbstractMonitorBehaviour _monitor;
        [SerializeField]
        private string _url;

        [SerializeField]
        private string _localFilename;




        private void Awake()
        {

            _monitor.Reported += Monitor_Reported;

        }

        void Monitor_Reported(object sender, EventArgs e)
        {
            // Arguments go URL first, then folder, then file name.
            _nativeBridge.LaunchWebViewWithURL(_url, Application.streamingAssetsPath, _localFilename);
        }

        private void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
