/*
 * Pushes a rigidbody with an impulse explosion each time the gesture reporter fires. The origin
 * sits a fixed distance in front of the camera, so the push follows where the camera looks. The
 * serialized fields tune strength, reach and lift.
 */
using UnityEngine;
using Attributes;
using Scripts.Gestures.Behaviours;
using System;

namespace ForceAffected
{
    public class ForceBandRigidBodyAffectorBehaviour : MonoBehaviour
    {
        [SerializeField, Require] 
        private Rigidbody _rigidBody;

        [SerializeField, Require]
        private AbstractGestureReporterBehaviour _gestureReporter;

        [SerializeField, Require]
        private Transform _cameraTransform;

        [SerializeField] 
        private float _forceToApply = 50f;
        
        [SerializeField] 
        private float _upwardsModifier = 2f;
        
        [SerializeField] 
        private float _forceOriginDistanceModifier = 2f;

        [SerializeField] 
        private float _forceEffectRadius = 10f;

        void Awake ()
        {
            _gestureReporter.Reported += GestureReporter_Reported;
        }

        void GestureReporter_Reported(object sender, EventArgs e)
        {
            // Example: a camera at (0,1,0) looking along +Z with the default modifier of 2 gives
            // an origin of (0,1,2).
            Vector3 originPoint = _cameraTransform.position + (_cameraTransform.forward * _forceOriginDistanceModifier); 
            // Impulse applies the whole force at once. Unity scales it by distance from the
            // origin, applies nothing outside the radius, and uses the upwards modifier to shift
            // the apparent origin down so the body lifts.
            _rigidBody.AddExplosionForce(_forceToApply, originPoint, _forceEffectRadius, _upwardsModifier, ForceMode.Impulse); 
        }

        void OnDestroy ()
        {
            if (_gestureReporter != null)
            {
                _gestureReporter.Reported -= GestureReporter_Reported;
            }
        }
    }
}
