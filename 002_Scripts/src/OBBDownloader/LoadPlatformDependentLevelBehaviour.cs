/*
 * Picks the first real scene by platform. iOS and the editor load the iOS scene, an Android player
 * loads the Android scene, and any other platform stays put. The editor check runs first, so the
 * editor follows the iOS path.
 */
using UnityEngine;

namespace OBBDownloader
{
    public class LoadPlatformDependentLevelBehaviour : MonoBehaviour
    {
        [SerializeField] private string _androidSceneToLoad = "OBBDownloaderScene";
        [SerializeField] private string _iosSceneToLoad = "NewEntryPoint";

        private void Start()
        {
            // Lazy load scene to avoid memory bloat that manifests as crashes.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.isEditor)
            {
                Application.LoadLevel(_iosSceneToLoad);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Application.LoadLevel(_androidSceneToLoad);
            }
        }
    }
}
