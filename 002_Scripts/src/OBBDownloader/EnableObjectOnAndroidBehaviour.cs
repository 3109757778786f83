/*
 * Activates the referenced object only in an Android player build and deactivates it everywhere
 * else, including the editor.
 */
using Attributes;
using UnityEngine;

namespace OBBDownloader
{
    public class EnableObjectOnAndroidBehaviour : MonoBehaviour
    {
        [SerializeField,Require]
        private GameObject _objectToEnable;

        private void Awake()
        {
            if (Application.platform == RuntimePlatform.Android &&
                !Application.isEditor)
            {
                _objectToEnable.SetActive(true);
            }
            else
            {
                _objectToEnable.SetActive(false);
            }
        }
    }
}
