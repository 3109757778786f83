/*
 * Switches the given camera to the configured clear flags when the OBB bridge raises
 * DownloaderStarting. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using Attributes;
using UnityEngine;

namespace OBBDownloader
{
    public class SetCameraClearFlagOnObbDownloadBehaviour : MonoBehaviour
    {
        [SerializeField, Require] private Camera _camera;
        [SerializeField, Require] private CameraClearFlags _clearFlagToSet;
        [SerializeField, Require] private AndroidOBBDownloaderBridgeBehaviour _obbDownloaderBridge;

        private void Awake()
        {
            _obbDownloaderBridge.DownloaderStarting += ObbDownloaderBridge_DownloaderStarting;
        }

        /// <summary>
        /// Runs only if a download actually starts. When the files are already present, the camera
        /// keeps its flags.
        /// </summary>
        private void ObbDownloaderBridge_DownloaderStarting(object sender, System.EventArgs e)
        {
            _camera.clearFlags = _clearFlagToSet;
        }

        private void OnDestroy()
        {
            if (_obbDownloaderBridge != null)
            {
                _obbDownloaderBridge.DownloaderStarting -= ObbDownloaderBridge_DownloaderStarting;
            }
        }
    }
}
