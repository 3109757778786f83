/*
 * Configures a turn-gesture module for one hand and a sweep angle. SetHandedness derives both the
 * animation trigger name and the gesture reporter's turn direction from the same value, keeping
 * the animation and the detected direction matched; SetRequiredSweepAngle passes the angle
 * straight to the reporter.
 */
using Animations;
using Assets.Scripts.UI;
using Attributes;
using Scripts.Gestures.Behaviours;
using UnityEngine;

namespace Scripts.UI
{
    /// <summary>
    /// A behaviour that configures the monitor for the ForceTurnGestureModuleBehaviour.
    /// </summary>
    public class ForceTurnGestureModuleBehaviour : UseGestureModuleBehaviour
    {
        [System.Serializable]
        public enum Handedness
        {
            Left,
            Right
        };

        [SerializeField]
        [Require]
        private SetAnimationTriggerOnStartBehaviour _setAnimationTriggerOnStartBehaviour;

        [SerializeField]
        [Require]
        private TurnGestureReporterBehaviour _turnGesture;

        public void SetHandedness(Handedness handedness)
        {
            _setAnimationTriggerOnStartBehaviour.TriggerName = (handedness == Handedness.Left) ? "left" : "right";
            _turnGesture.TurnDirection = (handedness == Handedness.Left) ? 
                TurnGestureReporterBehaviour.Direction.Left : TurnGestureReporterBehaviour.Direction.Right;
        }

        public void SetRequiredSweepAngle(float requiredSweepAngle)
        {
            _turnGesture.RequiredSweepAngle = requiredSweepAngle;
        }
    }
}
