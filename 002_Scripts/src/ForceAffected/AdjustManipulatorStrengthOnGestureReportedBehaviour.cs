/*
 * Plays a short burst on one particle manipulator each time a gesture is reported. The manipulator
 * is taken by index from the particle system in Awake. Every report then starts a coroutine that
 * raises the manipulator's strength and forward velocity, lowers the velocity halfway through, and
 * finally drops the strength to the minimum.
 */
using System;
using System.Collections;
using Effects;
using ParticlePlayground;
using Scripts.Gestures.Behaviours;
using UnityEngine;

namespace ForceAffected
{
    public class AdjustManipulatorStrengthOnGestureReportedBehaviour : MonoBehaviour
    {
        [Attributes.Require][SerializeField] private PlaygroundParticlesC _playground;
        [SerializeField] private int _manipulatorIndex;
        [SerializeField][Attributes.Require] private AbstractGestureReporterBehaviour _gestureReporter;

        [SerializeField] [Range(0, 100)]private float _pushStrength = 50f;
        [SerializeField] [Range(0,100)]private float _minStrength;
        [SerializeField] private float _particleVelocityMaxValue;
        [SerializeField] private float _particleVelocityMinValue;
        [SerializeField] private float _effectTime = 1f;

        private ManipulatorObjectC _manipulator;

        private void Awake()
        {
            _gestureReporter.Reported += ForcePushReporter_Reported;
            _manipulator = _playground.manipulators[_manipulatorIndex];
            if (_manipulator == null)
            {
                throw new NoManipulatorAtIndexException("There was no manipulator found in the particle playground at index: " + _manipulatorIndex);
            }
        }

        private void ForcePushReporter_Reported(object sender, EventArgs e)
                {
            StartCoroutine(ManipulatorEffect());
        }

        /// <summary>
        /// With _effectTime of 1, the max velocity holds for 0.5 s and the min velocity for another
        /// 0.5 s before strength falls back. Reports arriving within that second start overlapping
        /// coroutines, and each later step overwrites whatever an earlier one set.
        /// </summary>
        private IEnumerator ManipulatorEffect()
        {
            _manipulator.strength = _pushStrength;
            _manipulator.property.velocity.z = _particleVelocityMaxValue;
            yield return new WaitForSeconds(_effectTime / 2f);
            _manipulator.property.velocity.z = _particleVelocityMinValue;
            yield return new WaitForSeconds(_effectTime / 2f);
            _manipulator.strength = _minStrength;
        }

        private void OnDestroy()
        {
            if(_gestureReporter != null)
            {
                _gestureReporter.Reported -= ForcePushReporter_Reported;
            }
        }
    }
}
