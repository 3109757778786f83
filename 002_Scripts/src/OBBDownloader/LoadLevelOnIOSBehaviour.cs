/*
 * On start, loads the configured scene when running on iOS or in the editor; on any other platform
 * it does nothing.
 */
using UnityEngine;

namespace OBBDownloader
{
    public class LoadLevelOnIOSBehaviour : MonoBehaviour
    {
        [SerializeField]
        private string _levelToLoad = "NewEntryPoint";

        private void Start()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.isEditor)
            {
                Debug.Log ("LoadLevelOnIOSBehaviour + Loading level: " + _levelToLoad);

                Application.LoadLevel(_levelToLoad);
            }
        }
    }
}
