/*
 * Opens one serialized file from streaming assets in the native web view every time the monitor
 * reports. The handler is added in Awake and removed in OnDestroy; if no monitor is assigned,
 * neither happens and nothing is launched.
 */
using System;
using UnityEngine;
using ModulePresentationV2;

namespace NativeWebView
{
    /// <summary>
    /// Listens to the monitor class and launches webview when it reports
    /// </summary>
    public class LaunchNativeWebViewOnReportedBehaviour : MonoBehaviour
    {
        [SerializeField]
        private NativeWebViewBridgeBehaviour _nativeBridge;
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        [SerializeField]
        private string _fileName;

        private void Awake()
        {
            if (_monitor != null)
            {
                _monitor.Reported += LaunchWebView;
            }
        }

        private void LaunchWebView(object sender, EventArgs e)
        {
            // Each report launches again; nothing limits this to a single launch.
            _nativeBridge.LaunchWebView(Application.streamingAssetsPath, _fileName);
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
