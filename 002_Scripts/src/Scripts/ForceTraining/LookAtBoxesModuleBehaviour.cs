/*
 * A module view that passes a gyro controller on to its look-at-boxes reporter. That reporter
 * subscribes to the controller in its Start, so the controller must be set before then.
 */
using ModulePresentationV2;
using Attributes;
using UnityEngine;
using Utilities;

namespace Scripts.ForceTraining
{
    public class LookAtBoxesModuleBehaviour : AbstractModuleBehaviour<LookAtBoxesModuleBehaviour>
    {

        [SerializeField, Require] global::ForceTraining.DeviceLookingAtBoxesReporterBehaviour _lookAtBoxesReporter;

        public void SetGyroController(GyroControllerBehaviour gyroController)
        {
            this._lookAtBoxesReporter.GyroController = gyroController;
        }
    }
}
