/*
 * Holds a handedness, a sweep angle and a message, settable in the inspector or through the
 * write-only properties, and pushes all three onto each turn-gesture module it shows. Because they
 * are applied only in OnShow, values changed while a module is up take effect on the next show.
 */
using ModulePresentationV2;
using Scripts.Gestures.Behaviours;
using UnityEngine;

namespace Scripts.UI
{
    public class ForceTurnGestureModuleFactory : AbstractModuleFactoryBehaviour<ForceTurnGestureModuleBehaviour>
    {
        [SerializeField]
        [Attributes.Require]
        private ForceTurnGestureModuleBehaviour.Handedness _handedness;

        [SerializeField]
        private float _requiredSweepAngle;

        [SerializeField]
        public string _message;

        public ForceTurnGestureModuleBehaviour.Handedness Handedness
        {
            set { _handedness = value; }
        }

        public float RequiredSweepAngle
        {
            set { _requiredSweepAngle = value; }
        }

        public string Message
        {
            set { _message = value; }
        }

        protected override void OnShow(ForceTurnGestureModuleBehaviour viewInstance)
        {
            viewInstance.SetMessageText(_message);
            viewInstance.SetHandedness(_handedness);
            viewInstance.SetRequiredSweepAngle(_requiredSweepAngle);
        }
    }
}
