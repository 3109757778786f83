/*
 * Reports through the monitor base class whenever the assigned velocity driver raises
 * DrivingStateChanged; the state carried in the event arguments is ignored. The driver must be
 * assigned before Awake subscribes, and OnDestroy unsubscribes if it still exists.
 */
using System;
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.Drive
{
    public class ReportOnDrivingStateChangedBehaviour : AbstractMonitorBehaviour
    {
        [Require]
        [SerializeField]
        private VelocityDriverBehaviour _velocityDriver;

        private void Awake()
        {
            _velocityDriver.DrivingStateChanged += VelocityDriver_DrivingStateChanged;
        }

        private void VelocityDriver_DrivingStateChanged(object sender, DrivingStateChangedEventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            if (_velocityDriver != null)
            {
                _velocityDriver.DrivingStateChanged -= VelocityDriver_DrivingStateChanged;                
            }
        }
    }
}
