/*
 * Snaps a rigidbody back to its starting local position and rotation whenever the gesture reporter
 * fires. The pose is recorded in Start and restored by the handler subscribed in Awake.
 */
using System;
using UnityEngine;
using Scripts.Gestures.Behaviours;
using Attributes;

namespace ForceAffected
{
    public class ResetPositionAndRotationOnGestureBehaviour : MonoBehaviour
    {
        [SerializeField, Require] 
        private Rigidbody _rigidBody;

        [SerializeField, Require] 
        private AbstractGestureReporterBehaviour _gestureReporter;

        private Vector3 _originalPosition;
        private Quaternion _originalRotation;

        void Awake ()
        {
            _gestureReporter.Reported += GestureReporter_Reported;
        }

        void Start ()
        {
            // This is recorded in Start rather than Awake, so it is the pose after every object's
            // Awake has run. Local values keep the reset relative to the parent.
            _originalPosition = _rigidBody.transform.localPosition;
            _originalRotation = _rigidBody.transform.localRotation;
        }

        void GestureReporter_Reported(object sender, EventArgs e)
        {
            _rigidBody.isKinematic = true;
            // The writes go to local space to match the values recorded in Start.
            _rigidBody.transform.localPosition = _originalPosition;
            _rigidBody.transform.localRotation = _originalRotation;
            _rigidBody.isKinematic = false;
        }

        void OnDestroy ()
        {
            if(_gestureReporter != null)
            {
                _gestureReporter.Reported -= GestureReporter_Reported;
            }
        }
    }
}
