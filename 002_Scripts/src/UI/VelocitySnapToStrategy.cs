/*
 * Chooses a snap target from the release velocity of a scroll. The velocity is divided by Height.
 * A fast release projects NormalizedPosition along the fling and snaps to the nearest entry of
 * PositionArray. A slow release steps to a neighbouring index, clamped to the array bounds. The
 * result is written to TargetPosition in the base class.
 */
using UnityEngine;

namespace UI
{
    public class VelocitySnapToStrategy : AbstractSnapToStrategy
    {
        private float _normalizedVelocity;
        private float _direction;
        private float _velocityThreshold;

        public VelocitySnapToStrategy(float velocityThreshold)
        {
            _velocityThreshold = velocityThreshold;
        }

        public override void CalculatePositionValues(
            float velocity,
            DragDirection initialDragDirection)
        {
            // With no positions there is nothing to snap to, so TargetPosition keeps its previous
            // value.
            if(PositionArray.Length <= 0)
            {
                return;
            }

            _normalizedVelocity = GetNormalizedVelocity(velocity);
            // The direction is opposite to the velocity's sign; Mathf.Sign returns 1 for zero, so
            // a zero velocity gives -1.
            _direction = -Mathf.Sign(_normalizedVelocity);

            // The threshold is compared with the velocity divided by Height, not with the raw
            // velocity.
            if( Mathf.Abs(_normalizedVelocity) >= _velocityThreshold )
            {
                TargetPosition = GetTargetPosition();
            }
            else
            {
                SetTargetPositionToNextIndex();
            }
        }

        private float GetTargetPosition()
        {
            float projectedPosition = GetProjectedPosition();

            return FindNearestPosition(projectedPosition);
        }

        private float GetNormalizedVelocity(float velocity)
        {
            // Height must be nonzero for this result to be finite.
            return velocity / Height;
        }

        private float GetProjectedPosition()
        {
            // Example: NormalizedPosition 0.5, normalized velocity 2, DecelerationRate 0.1,
            // LerpTime 0.5. That gives normalizedDistance 0.1, distance 0.1 and direction -1, so
            // the result is 0.4.
            float normalizedDistance = _normalizedVelocity *
                DecelerationRate * LerpTime;
            float distance = Mathf.Abs(normalizedDistance);
            return NormalizedPosition + (_direction * distance);
        }

        private float FindNearestPosition(float position)
        {
            float shortestDistance = float.PositiveInfinity;
            int index = 0;

            for (int i = 0; i < PositionArray.Length; i++)
            {
                float distance = Mathf.Abs(position - PositionArray[i]);

                // Strict less-than keeps the first of equally close entries. Example: 0.4 against
                // [0, 0.5, 1] gives distances 0.4, 0.1 and 0.6, so the result is 0.5.
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    index = i;
                }
            }

            return PositionArray[index];
        }

        private void SetTargetPositionToNextIndex()
        {
            // A closest index that differs from the current one is used as it is; otherwise the
            // index steps by one in _direction. Example: current 2, closest 2 and direction -1
            // give 1.
            int indexToUse = ClosestIndex != CurrentIndex ? ClosestIndex :
                ClosestIndex + (int)_direction;

            // Example: with three positions, an index of 3 is clamped to 2, and -1 is clamped to
            // 0.
            if (indexToUse > PositionArray.Length - 1)
            {
                indexToUse = PositionArray.Length - 1;
            }
            else if (indexToUse < 0)
            {
                indexToUse = 0;
            }

            TargetPosition = PositionArray[indexToUse];
        }
    }
}
