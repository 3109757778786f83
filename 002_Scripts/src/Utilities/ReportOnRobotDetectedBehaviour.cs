/*
 * Forwards the detection adapter's RobotFound event as this monitor's Reported event, subscribing
 * in Awake and unsubscribing in OnDestroy. The adapter field must be assigned before Awake,
 * because Awake subscribes without a null check.
 */
using Connection.Behaviours;
using ModulePresentationV2;
using System;
using UnityEngine;

namespace Utilities
{
    public class ReportOnRobotDetectedBehaviour : AbstractMonitorBehaviour
    {
        [SerializeField]
        private RobotDetectionAdapterBehaviour _robotDetectionAdapter;

        private void Awake()
        {
            _robotDetectionAdapter.RobotFound +=
                _robotDetectionAdapter_RobotFound;
        }

        private void _robotDetectionAdapter_RobotFound(
            object sender, EventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            if(_robotDetectionAdapter != null)
            {
                _robotDetectionAdapter.RobotFound -=
                    _robotDetectionAdapter_RobotFound;
            }
        }
    }
}
