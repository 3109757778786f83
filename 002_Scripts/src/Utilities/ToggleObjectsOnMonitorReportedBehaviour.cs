using Attributes;
using ModulePresentationV2;
using System;
using UnityEngine;

namespace Utilities
{
    public class ToggleObjectsOnMonitorReportedBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The objects that will be enabled when the monitor is reported
        /// </summary>
        [Require]
        [SerializeField]
        private GameObject[] _objectsToEnable;

        /// <summary>
        /// Objects that will be disabled when the monitor is reported
        /// </summary>
        [Require]
        [SerializeField]
        private GameObject[] _objectsToDisable;

        /// <summary>
        /// The monitor we will watch for the reported event
        /// </summary>
        [Require]
        [SerializeField]
        private AbstractMonitorBehaviour _monitor;

        /// <summary>
        /// Start watching the monitor
        /// </summary>
        private void Start()
        {
            // Subscribed in Start, so reports raised before this object's Start are not seen.
            _monitor.Reported += Monitor_Reported;
        }

        /// <summary>
        /// Handle the monitor being reported
        /// </summary>
        private void Monitor_Reported(object sender, EventArgs e)
        {
            for (int i = 0; i < _objectsToEnable.Length; i++)
            {
                _objectsToEnable[i].SetActive(true);
            }

            // Disabling follows enabling, so an object in both arrays ends inactive.
            for (int i = 0; i < _objectsToDisable.Length; i++)
            {
                _objectsToDisable[i].SetActive(false);
            }
        }

        /// <summary>
        /// Cleanup our event handlers when the object is destroyed
        /// </summary>
        private void OnDestroy()
        {
            // Skips unsubscribing when the monitor was already destroyed or never assigned.
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
