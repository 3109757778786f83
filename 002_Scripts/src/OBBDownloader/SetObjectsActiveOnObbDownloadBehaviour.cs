/*
 * When the OBB bridge raises DownloaderStarting, sets each configured object active or inactive as
 * its entry specifies. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using System;
using Attributes;
using JetBrains.Annotations;
using UnityEngine;

namespace OBBDownloader
{
    public class SetObjectsActiveOnObbDownloadBehaviour : MonoBehaviour
    {
        [SerializeField] private ObjectActivator[] _objectsToActivate;
        [SerializeField, Require] private AndroidOBBDownloaderBridgeBehaviour _obbDownloaderBridge;

        private void Awake()
        {
            _obbDownloaderBridge.DownloaderStarting += ObbDownloaderBridge_DownloaderStarting;
        }

        private void ObbDownloaderBridge_DownloaderStarting(object sender, System.EventArgs e)
        {
            // Entries are applied in array order, so if the same object appears twice, the later
            // entry wins.
            for (int i = 0; i < _objectsToActivate.Length; i++)
            {
                _objectsToActivate[i].ActivateObject();
            }
        }

        private void OnDestroy()
        {
            if (_obbDownloaderBridge != null)
            {
                _obbDownloaderBridge.DownloaderStarting -= ObbDownloaderBridge_DownloaderStarting;
            }
        }

        /// <summary>
        /// One inspector entry: the object to change and the active state to give it. Enable false
        /// hides the object.
        /// </summary>
        [Serializable]
        private class ObjectActivator
        {
            [UsedImplicitly]
            public GameObject Object;

            [UsedImplicitly]
            public bool Enable;

            public void ActivateObject()
            {
                Debug.Log("ObjectActivator + Activating object " + Object.name + " to " + Enable);

                Object.SetActive(Enable);
            }
        }
    }
}
