/*
 * Reports through the monitor base class whenever the assigned velocity driver raises
 * StoppedDriving. The driver must be assigned before Awake subscribes. OnDestroy removes the
 * subscription if the driver still exists.
 */
using System;
using Attributes;
using ModulePresentationV2;
using UnityEngine;

namespace Scripts.Drive
{
    public class ReportOnDrivingStoppedBehaviour : AbstractMonitorBehaviour
    {
        [Require]
        [SerializeField]
        private VelocityDriverBehaviour _velocityDriver;

        void Awake()
        {
            _velocityDriver.StoppedDriving += VelocityDriver_StoppedDriving;
        }

        private void VelocityDriver_StoppedDriving(object sender, EventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            if (_velocityDriver != null)
            {
                _velocityDriver.StoppedDriving -= VelocityDriver_StoppedDriving;                
            }
        }
    }
}
