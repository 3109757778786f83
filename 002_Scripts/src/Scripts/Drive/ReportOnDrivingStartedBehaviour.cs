/*
 * Reports through the monitor base class whenever the assigned velocity driver raises
 * StartedDriving. The driver must be assigned before Awake subscribes. OnDestroy removes the
 * subscription if the driver still exists.
 */
using System;
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.Drive
{
    public class ReportOnDrivingStartedBehaviour : AbstractMonitorBehaviour
    {
        [SerializeField]
        [Require]
        private VelocityDriverBehaviour _velocityDriver;

        private void Awake()
        {
            _velocityDriver.StartedDriving += VelocityDriver_StartedDriving;
        }

        private void VelocityDriver_StartedDriving(object sender, EventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            if (_velocityDriver != null)
            {
                _velocityDriver.StartedDriving -= VelocityDriver_StartedDriving;                
            }

        }
    }
}
