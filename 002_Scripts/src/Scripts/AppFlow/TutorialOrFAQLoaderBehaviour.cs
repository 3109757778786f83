/*
 * When the monitor reports, this probes for internet access with a web request. If the request
 * succeeds it opens the native web view on the configured remote URL, otherwise on the local file
 * in streaming assets. The subscription is made in Awake and removed in OnDestroy.
 */
using System.Collections;
using Assets.Scripts.UI;
using NativeWebView;
using UnityEngine;

namespace Scripts.AppFlow
{
    public class TutorialOrFAQLoaderBehaviour : MonoBehaviour
    {
        [SerializeField]
        private MonitorReportedBehaviour _monitor;

        [SerializeField]
        private NativeWebViewBridgeBehaviour _nativeBridge;

        [SerializeField]
        private string _localFilename;

        [SerializeField]
        private string _url= "https://forceband-tutorials.example";

        private void Awake()
        {
            _monitor.Reported += this.Monitor_Reported;
        }

        private void Monitor_Reported(object sender, System.EventArgs e)
        {
            this.StartCoroutine(CheckConnected());
        }

        private IEnumerator CheckConnected()
        {
            // Check connectivity against a known public site before choosing remote or local content.
            WWW request = new UnityEngine.WWW("https://www.bing.com/");
            yield return request;

            // An empty error string means the request completed, so the remote URL is used and the
            // local file details are passed along too.
            if (string.IsNullOrEmpty(request.error))
            {
                _nativeBridge.LaunchWebViewWithURL(_url, Application.streamingAssetsPath, _localFilename);
            }
            else
            {
                _nativeBridge.LaunchWebView(Application.streamingAssetsPath, _localFilename);
            }
        }
          
        private void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= this.Monitor_Reported;
            }
        }
    }
}
