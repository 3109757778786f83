/*
 * Chooses a store launcher and target string for the running platform at wake-up: Google Play on
 * Android and the App Store on iOS. It later opens that store on request. On any other platform,
 * including the editor, no launcher is chosen, so LaunchStore does nothing.
 */
using Attributes;
using UnityEngine;

namespace RateMeDialog
{
    public class StoreLauncherProviderBehaviour : MonoBehaviour
    {
        [Require]
        [SerializeField]
        private string _appleStoreUrl = "https://itunes.apple.com/us/app/YOUR_APP_NAME/idYOUR_APP_ID?mt=8";

        [SerializeField]
        private string _googleStoreUrl = "YOUR_GOOGLE_PLAY_PACKAGE_ID";

        /// <summary>
        /// Stays null until Awake finds a supported platform. LaunchStore relies on this null to
        /// skip the launch.
        /// </summary>
        private IStoreLauncher _storeLauncher;
        private string _launchString = string.Empty;

        private void Awake()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _storeLauncher = new GooglePlayStoreLauncher();
                _launchString = _googleStoreUrl;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _storeLauncher = new AppleAppStoreLauncher();
                _launchString = _appleStoreUrl;
            }
        }

        public void LaunchStore()
        {
            if (_storeLauncher != null)
            {
                _storeLauncher.LaunchStore(_launchString);
            }
        }
    }
}
