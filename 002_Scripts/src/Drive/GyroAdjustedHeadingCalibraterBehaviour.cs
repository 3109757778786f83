using System;
using System.Xml.Schema;
using Scripts.Drive;
using Scripts.Gestures.Behaviours;
using Settings;
using UnityEngine;

namespace Drive
{
    #region Class
    /// <summary>
    /// Maps push and pull gestures to a recalibration request on the gyro heading provider.
    /// </summary>
    public class GyroAdjustedHeadingCalibraterBehaviour : MonoBehaviour
    {
        #region Inspector
        [SerializeField]
		private AbstractGestureReporterBehaviour _forcePushGestureReporter = null;
		[SerializeField]
		private AbstractGestureReporterBehaviour _forcePullGestureReporter = null;
        #endregion

        #region Internal
        private TouchDrivePersistence _touchDrivePersistence;
        private IAdjustedHeadingProvider _gyroHeadingProvider;
        /// <summary>
        /// Gets the gyro heading provider.
        /// </summary>
        /// <value>The gyro heading provider.</value>
        private IAdjustedHeadingProvider GyroHeadingProvider
        {
            get
            {
                // Fetched lazily from the singleton so it need not exist when this component
                // wakes.
                return _gyroHeadingProvider == null ? _gyroHeadingProvider = GyroAdjustedHeadingProviderBehaviour.Instance : _gyroHeadingProvider;
            }
        }
        /// <summary>
        /// Method called after awake, before update callbacks first occur.
        /// </summary>
        /// <remarks>
        /// Subscribes to gesture evetns.
        /// </remarks>
		private void Start()
		{
			// Built in Start rather than a field initializer; the push handler reads it, so
			// gestures before Start would hit null.
			_touchDrivePersistence = new TouchDrivePersistence(new PlayerPrefsAdapter());
			// Both reporters must be assigned or Start throws.
			_forcePushGestureReporter.Reported += _forcePushGestureReporter_Reported;
			_forcePullGestureReporter.Reported += _forcePullGestureReporter_Reported;
        }
        /// <summary>
        /// Handles the Reported event of the _forcePullGestureReporter control.
        /// </summary>
        /// <remarks>
        /// Sets it to calibrate backward.
        /// </remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _forcePullGestureReporter_Reported(object sender, EventArgs e)
		{
			// Pull always means the wrist currently points backward relative to the desired
			// forward.
			GyroHeadingProvider.SetNeedsCalibration(AdjustedHeadingCalibrationDirection.Backward);
        }
        /// <summary>
        /// Handles the Reported event of the _forcePushGestureReporter control.
        /// </summary>
        /// <remarks>
        /// Sets it to calibrate in the current direction.
        /// </remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _forcePushGestureReporter_Reported(object sender, EventArgs e)
		{
			// Arrow keys held during a push pick which way the wrist was pointing; they are
			// checked in this order, so Up wins over Left and Right.
			if (Input.GetKey(KeyCode.UpArrow))
			{
				GyroHeadingProvider.SetNeedsCalibration(AdjustedHeadingCalibrationDirection.Forward);
			}
			else if (Input.GetKey(KeyCode.LeftArrow))
			{
				GyroHeadingProvider.SetNeedsCalibration(AdjustedHeadingCalibrationDirection.Left);
			}
			else if (Input.GetKey(KeyCode.RightArrow))
			{
				GyroHeadingProvider.SetNeedsCalibration(AdjustedHeadingCalibrationDirection.Right);
			}
			else if (_touchDrivePersistence.IsTouchDriveEnabled && Input.touchCount > 0)
			{
				GyroHeadingProvider.SetNeedsCalibration(AdjustedHeadingCalibrationDirection.Forward);
			}
			else
			{
				GyroHeadingProvider.SetNeedsCalibration(AdjustedHeadingCalibrationDirection.Forward);
			}
        }
        /// <summary>
        /// Called when unity destroys game objects.
        /// </summary>
        /// <remarks>
        /// Unsubscribes gesture events.
        /// </remarks>
        private void OnDestroy()
		{
			if (_forcePushGestureReporter != null) _forcePushGestureReporter.Reported -= _forcePushGestureReporter_Reported;
			if (_forcePullGestureReporter != null) _forcePullGestureReporter.Reported -= _forcePullGestureReporter_Reported;
		}
        #endregion
    }
    #endregion
}
