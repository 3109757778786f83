/*
 * Turns how far the BB8 transform has moved along a line segment into a value from 0 to 1. The
 * segment runs from StartPoint to EndPoint, both taken as offsets from this object's position.
 * Initialize stores the segment's direction and length, so after changing either point, call
 * Initialize again before sampling.
 */
using UnityEngine;

namespace Utilities
{
    public class ClampedDistanceOnLineSamplingValueEvaluator :
        AbstractSamplingValueEvaluatorBehaviour 
    {
        [SerializeField]
        private Vector3 _startPoint;

        [SerializeField]
        private Vector3 _endPoint;

        private float _lineDistance;
        private Vector3 _lineDirection;

        public Vector3 StartPoint
        {
            get
            {
                return _startPoint;
            }

            set
            {
                _startPoint = value;
            }
        }

        public Vector3 EndPoint
        {
            get
            {
                return _endPoint;
            }

            set
            {
                _endPoint = value;
            }
        }

        private void Awake()
        {
            Initialize();
        }

        public override float GetSamplingValue()
        {
            float samplingValue = 0f;

            var transformPosition = 
                BB8TransformProviderBehaviour.Instance.BB8Transform.position;
            
            Vector3 transformVector =
                transformPosition - (transform.position + _startPoint);

            // Projects onto the unit direction. For example, with start (0,0,0) and end (0,0,10),
            // a target at (3,5,4) relative to the start gives 4, so the value is 0.4. Targets
            // behind the start give 0 and targets past the end give 1.
            float distanceAlongLine = 
                Vector3.Dot(transformVector, _lineDirection);
                
            if(distanceAlongLine >= _lineDistance)
            {
                samplingValue = 1f;
            }
            else if(distanceAlongLine > 0)
            {
                samplingValue = distanceAlongLine / _lineDistance;
            }

            return samplingValue;
        }

        public override void Initialize()
        {
            _lineDirection = _endPoint - _startPoint;
            _lineDistance = _lineDirection.magnitude;
            _lineDirection.Normalize();
        }

        public override void Activate()
        {
        }
    }
}
