/*
 * Replaces the loaded scenes with a named scene, in single mode, when the assigned monitor
 * reports. Subscribes in Awake and unsubscribes in OnDestroy.
 */
using System;
using UnityEngine;
using ModulePresentationV2;
using UnityEngine.SceneManagement;

namespace AppWorkflow
{
    public class LoadSceneOnMonitorReportedBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        [SerializeField]
        private string _sceneName;

        private void Awake()
        {
            _monitor.Reported += Monitor_Reported;
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            // Single mode also unloads the scene holding this component, so its OnDestroy runs as
            // part of this load.
            SceneManager.LoadScene(_sceneName);
        }

        private void OnDestroy()
        {
            if(null != _monitor)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
