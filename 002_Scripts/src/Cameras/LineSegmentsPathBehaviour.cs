/*
 * Moves a camera target along a polyline whose points are stored as offsets from the object's own
 * position, turning a sampling value from 0 to 1 into a distance along the line. The total length
 * is computed on Awake and again on RefreshPath, so any change to the points must be followed by
 * RefreshPath or the old length is used. The look-at path supplies the rotation from the computed
 * position, and the speed is a fixed inspector value.
 */
using System.Linq;
using UnityEngine;
using Utilities;

namespace Cameras
{
    public class LineSegmentsPathBehaviour : AbstractCameraPathBehaviour
    {
        [SerializeField]
        private AbstractLookAtPathBehaviour _lookAtPath;

        [SerializeField]
        private float _speed;

        private float _totalPathLength;

        // Offsets from transform.
        public Vector3[] _points;

        private void Awake()
        {
            CalculateTotalPathLength();
        }

        public void CalculateTotalPathLength()
        {
            _totalPathLength = 0f;
            // Nullable so the first point only seeds the previous position; with zero or one point
            // the total stays 0.
            Vector3? lastPoint = null;
            foreach (Vector3 point in _points)
            {
                if (lastPoint != null)
                {
                    _totalPathLength += (point - lastPoint.Value).magnitude;
                }

                lastPoint = point;
            }
        }

        public Vector3 GetPointPosition(int index)
        {
            return transform.position + _points[index];
        }

        public override void RefreshPath()
        {
            CalculateTotalPathLength();
        }

        public override void GetPositionRotationAndSpeed(out Vector3 position, out Quaternion rotation, out float speed, out float portionCompleted,
            float samplingValue = -1f)
        {
            // -1 is the marker for "no value given", so the sampler supplies one; a caller cannot
            // ask for -1 itself.
            if (samplingValue == -1f)
            {
                samplingValue = _sampler.GetSamplingValue();
            }

            // This is the fallback result and needs at least one point; if the desired length is
            // never reached, for example with sampling values above 1, the loop leaves the
            // position at the last point.
            position = GetPointPosition(0);
            float desiredPathLength = samplingValue*_totalPathLength;
            float accumulatedPathLength = 0f;
            Vector3? previousPointPosition = null;

            for (int i = 0; i < _points.Length; i++)
            {
                if (previousPointPosition.HasValue)
                {
                    float distancePointToPoint = (_points[i] - previousPointPosition.Value).magnitude;

                    // Example: points (0,0,0), (10,0,0) and (10,5,0) give a total of 15. A
                    // sampling value of 0.8 wants 12. The first segment ends at 10, so the second
                    // segment is entered with 2 remaining, and the result is the object position
                    // plus (10,2,0).
                    if (accumulatedPathLength + distancePointToPoint >= desiredPathLength)
                    {
                        float remainingDistance = desiredPathLength - accumulatedPathLength;

                        Vector3 direction = (_points[i] - previousPointPosition.Value).normalized;
                        position = GetPointPosition(i - 1) + remainingDistance*direction;

                        break;
                    }
                    
                    position = GetPointPosition(i);
                    accumulatedPathLength += distancePointToPoint;
                }
                
                previousPointPosition = _points[i];
            }
            
            rotation = _lookAtPath.GetRotation(samplingValue, position);
            speed = _speed;
            portionCompleted = samplingValue;
        }
    }
}
