/*
 * Banks this object into turns, based on how the rigidbody's velocity turned over the last ten
 * frames. The roll target is the angle between the oldest and newest stored velocity, signed by
 * the turn direction and clamped to ±45 degrees. It is 0 until ten samples exist. Each frame the
 * current roll eases toward the target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Drive.ModelControl
{
    public class HeadRollControl : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody _rigidbody;
        
        private List<Vector3> _velocityHistory = new List<Vector3>();

        private void Update()
        {
            TrackVelocityHistory();
            var roll = CalculateRoll();

            var lastRoll = transform.localEulerAngles.z;
            // Unity reports angles in 0..360; mapping values above 180 to negatives (350 becomes
            // -10) keeps the lerp from swinging the long way round.
            lastRoll = lastRoll > 180f ? lastRoll - 360f : lastRoll;
            var roll2 = Mathf.Lerp(lastRoll, roll, Time.deltaTime);

            transform.localRotation = Quaternion.Euler(new Vector3(0,0,roll2));
        }

        private void TrackVelocityHistory()
        {
            // Keeps a sliding window of the ten latest velocities, oldest first.
            if (_velocityHistory.Count < 10)
            {
                _velocityHistory.Add(_rigidbody.velocity);
            }
            else
            {
                _velocityHistory.RemoveAt(0);
                _velocityHistory.Add(_rigidbody.velocity);
            }
        }

        private float CalculateRoll()
        {
            if (_velocityHistory.Count == 10)
            {
                var roll = 0f;
                
                var start = _velocityHistory[0];
                var end = _velocityHistory[9];

                // Example: a velocity turning from (0,0,1) to (1,0,0) gives cross y 1, so sign -1
                // and angle 90, and the roll of -90 is clamped to -45.
                var sign = -GetCrossProductSign(start, end);

                roll = Vector3.Angle(start, end) * sign;
                roll = Mathf.Clamp(roll, -45f, 45f);

                return roll;
            }
            else
            {
                return 0f;
            }
        }

        private float GetCrossProductSign(Vector3 vectorOne, Vector3 vectorTwo)
        {
            return Mathf.Sign(Vector3.Cross(vectorOne, vectorTwo).y);
        }
    }
}
