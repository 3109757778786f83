/*
 * Reports on every gyro quaternion update whose y component lies strictly between 0.4 and 0.6.
 * This is not a single report: each qualifying update sends one. The gyro controller must be
 * injected through the setter before Start subscribes to it.
 */
using ModulePresentationV2;
using System;
using UnityEngine;
using Attributes;
using Utilities;

namespace ForceTraining
{
    public class DeviceLookingAtBoxesReporterBehaviour : AbstractMonitorBehaviour
    {
        GyroControllerBehaviour _gyroController;

        [Require, SerializeField] private float _lookingAmountThreshold;

        private float _accumulatedLookingAround;

        public GyroControllerBehaviour GyroController
        {
            set
            {
                _gyroController = value;
            }
        }

        private void Start()
        {
            // If GyroController was never set, this line throws; LookAtBoxesModuleBehaviour is
            // what passes the controller in.
            _gyroController.QuaternionUpdated += GyroController_QuaternionUpdated;
        }

        private void GyroController_QuaternionUpdated(object sender, QuaternionUpdatedEventArgs e)
        {
            Debug.Log("Update quaterion Y: " + e.QuaternionValue.y);
            // For example, y = 0.5 reports, while exactly 0.4 or exactly 0.6 does not.
            if (e.QuaternionValue.y > 0.4)
            {
                if (e.QuaternionValue.y < 0.6)
                {
                    this.OnReported(EventArgs.Empty);
                }
            }

        }


    }
}
