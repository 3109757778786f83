/*
 * Reports a turn once the adjusted heading from the gyro heading provider has swept past a
 * required angle in the configured direction. Each heading update is mapped into 0 to 360. Values
 * below 180 are read as a right turn and values from 180 up as a left turn, and both are compared
 * with _requiredSweepAngle. The provider is fetched lazily from its Instance member and subscribed
 * in Awake, and the setters change direction and angle live.
 */
namespace Scripts.Gestures.Behaviours
{
	using Drive;
	using UnityEngine;

	public class TurnGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {
        #region Inspector Fields

        [SerializeField]
        private Direction _direction;
        [SerializeField]
        private float _requiredSweepAngle;

        #endregion

        #region Private Accessors

        private IAdjustedHeadingProvider _headingProvider;

		private bool _isNeutral;

        #endregion

        #region Properties

        public TurnGestureReporterBehaviour.Direction TurnDirection
        {
            set
            {
                _direction = value;
            }
        }

        public float RequiredSweepAngle
        {
            set
            {
                _requiredSweepAngle = value;
            }
        }

        private IAdjustedHeadingProvider HeadingProvider
        {
            get
            {
                if(_headingProvider == null)
                {
                    _headingProvider = GyroAdjustedHeadingProviderBehaviour.Instance;
                }
                return _headingProvider;
            }
        }
        
        #endregion

        #region Unity Methods

        private void Awake()
        {
            HeadingProvider.AdjustedHeadingUpdated += HeadingProvider_AdjustedHeadingUpdated;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reports on every update while the heading stays past the angle, not only once when it
        /// first crosses.
        /// </summary>
        private void HeadingProvider_AdjustedHeadingUpdated(object sender, MovementDataUpdatedEventArgs e)
        {
            double heading = GetWrappedHeading(e.AdjustedHeading);
            if (IsSwept(heading))
            {
                SendReported();
            }
        }

        /// <summary>
        /// Adds 360 only once: -30 becomes 330, while 45 stays 45.
        /// </summary>
        private static double GetWrappedHeading(double heading)
        {
            return heading < 0 ? 360 + heading : heading;
        }

        private bool IsSwept(double heading)
        {
            return IsSweptLeft(heading) || IsSweptRight(heading);
        }

        /// <summary>
        /// The left sweep is measured back from 360. With a required angle of 45, a heading of -60
        /// wraps to 300 and gives 60, which reports; 320 gives 40 and does not.
        /// </summary>
        private bool IsSweptLeft(double heading)
        {
            return (heading >= 180) &&
                _direction == Direction.Left &&
                ((360 - heading) > _requiredSweepAngle);
        }

        /// <summary>
        /// The right sweep is the heading itself. With 45 required, 50 reports and exactly 45 does
        /// not.
        /// </summary>
        private bool IsSweptRight(double heading)
        {
            return (heading < 180) &&
                (_direction == Direction.Right) &&
                (heading > _requiredSweepAngle);
        }

        #region Clean up methods

        private void OnDestroy()
        {
            if(_headingProvider != null)
            {
                _headingProvider.AdjustedHeadingUpdated -= HeadingProvider_AdjustedHeadingUpdated;
            }
        }

        #endregion

        #endregion

        #region Enumerations

        public enum Direction
        {
            Left,
            Right
        }

        #endregion
    }
}
