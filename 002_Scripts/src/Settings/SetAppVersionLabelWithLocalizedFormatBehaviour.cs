/*
 * At Start, fills a text label with the app version and build number. They are formatted as
 * "version (build)" and inserted into a localized format string that is looked up by key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Settings {
    public class SetAppVersionLabelWithLocalizedFormatBehaviour : MonoBehaviour {

        [Attributes.Require]
        [SerializeField]
        private Text _label;
        [Attributes.Require]
        [SerializeField]
        private string _formatKey = "APP VERSION";

        private void Start() {
            var appVersionString = SytavanPlatformUtils.GetAppVersionString();
            Debug.Log("Version retrieved: " + appVersionString);
            var appBundleVersionString = SytavanPlatformUtils.GetAppBundleVersion();
            Debug.Log("Build/Bundle version retrieved: " + appBundleVersionString);
            string formattedVersionLabelString = string.Format("{0} ({1})", appVersionString, appBundleVersionString);

            Debug.Log("SetAppVersionLabelWithLocalizedFormatBehaviour + Setting label with app version: " + formattedVersionLabelString);
            // The localized text needs a {0} placeholder, and any {1} or higher makes
            // string.Format throw. For example, version 2.1 and build 45 give "2.1 (45)", which
            // replaces {0}.
            _label.text = string.Format(Localization.LocalizationUtility.GetLocalizedString(_formatKey), formattedVersionLabelString);
        }


    }
}
