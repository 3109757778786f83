/*
 * Logs a fixed debug message whenever one of three gesture reporters (push, pull or stop) raises
 * Reported. Each reporter field is optional. Awake subscribes only to the ones assigned, and
 * OnDestroy unsubscribes from the same ones so the handlers do not outlive this component.
 */
using Gestures;
using Gestures.Behaviours;
using System;
using UnityEngine;

namespace Utilities
{
    public class ForceGestureReporterLoggerBehaviour : MonoBehaviour
    {
        [SerializeField]
        private ForcePushGestureReporterBehaviour _forcePushGestureReporter;

        [SerializeField]
        private ForcePullGestureReporterBehaviour _forcePullGestureReporter;

        [SerializeField]
        private ForceStopGestureReporterBehaviour _forceStopGestureReporter;

        private void Awake()
        {
            // A null check on each reporter lets the logger work with any subset of them wired up
            // in the Inspector.
            if(_forcePushGestureReporter != null)
            {
                _forcePushGestureReporter.Reported +=
                    ForcePushGestureReporter_Reported;
            }

            if(_forcePullGestureReporter != null)
            {
                _forcePullGestureReporter.Reported +=
                    ForcePullGestureReporter_Reported;
            }

            if(_forceStopGestureReporter != null)
            {
                _forceStopGestureReporter.Reported +=
                    ForceStopGestureReporter_Reported;
            }
        }

        private void OnDestroy()
        {
            // Mirrors the checks in Awake, so each subscription made there is removed here.
            if(_forcePushGestureReporter != null)
            {
                _forcePushGestureReporter.Reported -=
                    ForcePushGestureReporter_Reported;
            }

            if(_forcePullGestureReporter != null)
            {
                _forcePullGestureReporter.Reported -=
                    ForcePullGestureReporter_Reported;
            }

            if(_forceStopGestureReporter != null)
            {
                _forceStopGestureReporter.Reported -=
                    ForceStopGestureReporter_Reported;
            }
        }

        /// <summary>
        /// The handlers ignore sender and args; only the logged message differs between gestures.
        /// </summary>
        private void ForcePushGestureReporter_Reported(object sender, 
            EventArgs e)
        {
            Debug.Log("Force push gesture reported.");
        }

        private void ForcePullGestureReporter_Reported(object sender, EventArgs e)
        {
            Debug.Log("Force pull gesture reported.");
        }

        private void ForceStopGestureReporter_Reported(object sender, EventArgs e)
        {
            Debug.Log("Force stop gesture reported.");
        }
    }
}
