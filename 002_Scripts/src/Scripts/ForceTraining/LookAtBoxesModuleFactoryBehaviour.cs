/*
 * Gives the scene's gyro controller to each look-at-boxes module view it shows, so that the view's
 * reporter has a controller to subscribe to.
 */
using ModulePresentationV2;
using Attributes;
using UnityEngine;
using Utilities;

namespace Scripts.ForceTraining
{
    public class LookAtBoxesModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<LookAtBoxesModuleBehaviour>
    {
        [SerializeField, Require] GyroControllerBehaviour _gyroController;

        protected override void OnShow(LookAtBoxesModuleBehaviour viewInstance)
        {
            viewInstance.SetGyroController(_gyroController);
        }
    }
}
