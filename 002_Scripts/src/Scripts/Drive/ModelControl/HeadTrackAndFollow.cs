/*
 * Makes this object follow the body's position and turn toward where the body is heading, or
 * toward the camera once the body has stayed put long enough. Each Update copies the body position
 * and records it in a ten-entry history. It then decides whether the body is stationary and picks
 * a horizontal forward vector to match. Finally it eases the rotation toward that vector when
 * ShouldRotateHead allows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Drive.ModelControl
{
    public class HeadTrackAndFollow : MonoBehaviour
    {
        [SerializeField]
        private Transform _BB8Body;

        [SerializeField]
        private Transform _camera;
        /// <summary>
        /// Seconds the body must stay within 0.1 units across the history window before it counts
        /// as stationary.
        /// </summary>
        [SerializeField]
        private float _stationaryTimeOut = 10;

        private List<Vector3> positionHistory = new List<Vector3>();
        private float _stationaryTimer;
        private bool _stationary;
        /// <summary>
        /// Starts as world forward and keeps its last value while fewer than ten positions are
        /// recorded.
        /// </summary>
        private Vector3 _forwardVector = Vector3.forward;

        private void Start()
        {
            _stationaryTimer = _stationaryTimeOut;
        } 

        void Update()
        {
            transform.position = _BB8Body.position;
            // Recorded after the copy, so the history holds body positions.
            TrackPositionHistory();

            if (IsStationary())
            {
                SetForwardToLookAtCamera();
            }
            else
            {
                SetForwardToMovementDirection();
            }
            // The vector can be zero, for example when the camera is straight above the head, and
            // LookRotation needs a nonzero direction.
            if (_forwardVector.sqrMagnitude != 0)
            {
                var rot = Quaternion.LookRotation(_forwardVector);
                TurnToForwardVector(rot);
            }


        }

        private void SetForwardToMovementDirection()
        {
            if (positionHistory.Count == 10)
            {
                var dir = (positionHistory[9] - positionHistory[0]).normalized;
                // A normalized vector is either about 1 long or 0 long, so this check only rejects
                // zero displacement; in that case the head keeps its own flattened forward.
                if (dir.magnitude > .1f)
                {
                    _forwardVector = Vector3.ProjectOnPlane(dir, Vector3.up).normalized;
                }
                else
                {
                    _forwardVector = Vector3.ProjectOnPlane(transform.forward, Vector3.up).normalized;
                }
            }
        }

        private void SetForwardToLookAtCamera()
        {
            var toCamera = (_camera.transform.position - transform.position);
            _forwardVector = Vector3.ProjectOnPlane(toCamera, Vector3.up).normalized;
        }

        private bool IsStationary()
        {
            if (positionHistory.Count == 10)
            {
                // A move of 0.1 units or more across the window resets the countdown and clears
                // the stationary state.
                if (Vector3.Distance(positionHistory[0], positionHistory[9]) < .1f)
                {
                    StationaryCountDown();
                }
                else
                {
                    _stationaryTimer = _stationaryTimeOut;
                    _stationary = false;
                }
            }

            return _stationary;
        }

        private void StationaryCountDown()
        {
            // Every call advances the countdown, including the call from ShouldRotateHead when
            // that call is reached.
            _stationaryTimer -= Time.deltaTime;
            if (_stationaryTimer <= 0)
            {
                _stationary = true;
            }
            else
            {
                _stationary = false;
            }
        }

        private void TrackPositionHistory()
        {
            if (positionHistory.Count < 10)
            {
                positionHistory.Add(transform.position);
            }
            else
            {
                positionHistory.Add(transform.position);
                positionHistory.RemoveAt(0);
            }
        }

        private void TurnToForwardVector(Quaternion rot)
        {
            // The reverse of the camera's horizontal look direction, pointing from the scene back
            // toward the camera.
            var centerLine = (-Vector3.ProjectOnPlane(_camera.forward, Vector3.up));
            {
                if (ShouldRotateHead(centerLine))
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime*3);
                }
            }
        }

        private bool ShouldRotateHead(Vector3 centerLine)
        {
            // Example while stationary: if the head is 5 degrees off centerLine and the target is
            // within 90 degrees of it, there is no rotation, so a head already facing the camera
            // is left alone.
            return Vector3.Angle(centerLine, transform.forward) > 10 || Vector3.Angle(centerLine, _forwardVector) > 90 || !IsStationary();
        }

    }
}
