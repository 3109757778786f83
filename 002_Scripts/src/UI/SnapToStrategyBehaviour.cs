/*
 * Inspector-facing wrapper that forwards snap settings and calls to the AbstractSnapToStrategy
 * held in _snapToStrategy. Subclasses create the strategy and assign it through the protected
 * SnapToStrategy setter, which also attaches an interpolater built from the serialized animation
 * curve. Every forwarding member dereferences the strategy, so the strategy must be set, for
 * example in a subclass's Awake, before any of them is used.
 */
using UnityEngine;

namespace UI
{
    public class SnapToStrategyBehaviour : MonoBehaviour, ISnapToStrategy
    {
        [Attributes.Require]
        [SerializeField]
        AnimationCurve _animationCurve;

        private AbstractSnapToStrategy _snapToStrategy;

        public AbstractSnapToStrategy SnapToStrategy
        {
            get
            {
                return _snapToStrategy;
            }
            protected set
            {
                _snapToStrategy = value;
                // Assigning a strategy replaces any interpolater it already had with one driven by
                // _animationCurve.
                _snapToStrategy.InterpolaterAdapter =
                    new AnimationCurveInterpolater(_animationCurve);
            }
        }

        /// <summary>
        /// Among the forwarding properties, only TargetPosition can be read back; the rest are
        /// write-only pass-throughs.
        /// </summary>
        public float Height
        {
            set
            {
                _snapToStrategy.Height = value;
            }
        }

        public float StepSize
        {
            set
            {
                _snapToStrategy.StepSize = value;
            }
        }

        public float[] PositionArray
        {
            set
            {
                _snapToStrategy.PositionArray = value;
            }
        }

        public int CurrentIndex
        {
            set
            {
                _snapToStrategy.CurrentIndex = value;
            }
        }

        public int ClosestIndex
        {
            set
            {
                _snapToStrategy.ClosestIndex = value;
            }
        }

        public float TargetPosition
        {
            get
            {
                return _snapToStrategy.TargetPosition;
            }
            set
            {
                _snapToStrategy.TargetPosition = value;
            }
        }

        public float DecelerationRate
        {
            set
            {
                _snapToStrategy.DecelerationRate = value;
            }
        }

        public float LerpTime
        {
            set
            {
                _snapToStrategy.LerpTime = value;
            }
        }

        public float NormalizedPosition
        {
            set
            {
                _snapToStrategy.NormalizedPosition = value;
            }
        }

        public float StartPosition
        {
            set
            {
                _snapToStrategy.StartPosition = value;
            }
        }

        /// <summary>
        /// Setting this overrides the curve-based interpolater that was attached when the strategy
        /// was assigned.
        /// </summary>
        public IInterpolaterAdapter InterpolaterAdapter
        {
            set
            {
                _snapToStrategy.InterpolaterAdapter = value;
            }
        }

        /// <summary>
        /// The strategy itself computes the target; with VelocitySnapToStrategy this picks
        /// TargetPosition from the velocity and PositionArray.
        /// </summary>
        public void CalculatePositionValues(
            float velocity,
            DragDirection initialDragDirection)
        {
            _snapToStrategy.CalculatePositionValues(velocity,
                initialDragDirection);
        }

        /// <summary>
        /// Returns whatever normalized position the strategy computes for the elapsed time, with no
        /// added logic.
        /// </summary>
        public float UpdateNormalizedPosition(
            float totalTime)
        {
            return _snapToStrategy.UpdateNormalizedPosition(
                totalTime);
        }
    }
}
