/*
 * Converts streamed headings into headings relative to a calibrated forward, corrected for how far
 * the device has turned since calibration. When a calibration is pending, each roll command from
 * the streaming adapter is first used to calibrate. The command is then turned into an adjusted
 * heading and raised with its speed through AdjustedHeadingUpdated. SetNeedsCalibration marks the
 * next command as the calibration sample and sets which way the user faced.
 * ApplyCachedAverageForwardCalibration freezes the forward heading and blocks later calibrations,
 * and Cleanup detaches from the adapter.
 */
using System;
using System.Collections.Generic;
using Connection;
using UnityEngine;

namespace Scripts.Drive
{
    public class GyroAdjustedHeadingProvider : IAdjustedHeadingProvider
    {
        #region Internal
        private IRollCommandStreamingAdapter _streamingAdapter;
        private IGyroProvider _gyroProvider;
        /// <summary>
        /// Flipped gyro yaw captured at the last allowed calibration; adjusted headings subtract
        /// the yaw change relative to it.
        /// </summary>
        private float _initialYawOffset;
        private double _forceBandCalibratedForwardHeading;
        /// <summary>
        /// Starts false, so the first roll command received triggers a calibration.
        /// </summary>
        private bool _isCalibrated;
        AdjustedHeadingCalibrationDirection _calibrationDirection;
        private bool _allowCalibration = true;
        /// <summary>
        /// Both lists grow on every allowed calibration, and nothing here clears them.
        /// </summary>
        List<double> _cachedCalibrationForwardHeadings = new List<double>();
        List<double> _cachedAdjustedCalibrationForwardHeadings = new List<double>();
        #endregion

        #region Constructor

        public GyroAdjustedHeadingProvider(IRollCommandStreamingAdapter rollCommandAdapter, IGyroProvider gyroProvider)
        {
            _streamingAdapter = rollCommandAdapter;
            _streamingAdapter.RollCommandReceived += StreamingAdapter_RollCommandReceived;
            _gyroProvider = gyroProvider;
        }
        #endregion

        #region IReceivesMovementData implementation
        public event EventHandler<MovementDataUpdatedEventArgs> AdjustedHeadingUpdated;
        #endregion

        #region Events
        private void StreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
            if (!_isCalibrated)
            {
                Calibrate(_gyroProvider.EulerAngles.z, e.Heading);
            }

            double heading = e.Heading;
            double adjustedHeading = GetAdjustedHeading(heading);
            SendAdjustedHeadingUpdatedEvent(adjustedHeading, e.Speed);
        }
        #endregion

        /// <summary>
        /// Locks the forward heading to the average of every cached adjusted heading and blocks further
        /// calibration. An empty cache divides by zero, giving NaN.
        /// </summary>
        public void ApplyCachedAverageForwardCalibration()
        {
            float averageHeading = 0;
            foreach (float heading in _cachedAdjustedCalibrationForwardHeadings)
            {
                // Maps headings of 180 and above to negatives so averages across north work. For
                // example, 350 and 10 become -10 and 10, which average to 0 instead of 180.
                averageHeading += (heading < 180) ? heading : heading - 360;
            }
            averageHeading /= _cachedAdjustedCalibrationForwardHeadings.Count;
            _forceBandCalibratedForwardHeading = averageHeading;
            _allowCalibration = false;
            Debug.Log(string.Format("Disallowing calibration and switching to use {0} (an average of the previous cached headings).", averageHeading));
        }

        #region Operations
        private void Calibrate(float gyroYaw, double heading)
        {
            if (_allowCalibration)
            {
                // The reported heading is mapped back to forward by the direction faced: with
                // Right and heading 100, forward becomes 10.
                _initialYawOffset = GetFlippedAngle(gyroYaw);
                switch (_calibrationDirection)
                {
                    case AdjustedHeadingCalibrationDirection.Forward:
                        _forceBandCalibratedForwardHeading = heading;
                        break;
                    case AdjustedHeadingCalibrationDirection.Right:
                        _forceBandCalibratedForwardHeading = heading - 90;
                        break;
                    case AdjustedHeadingCalibrationDirection.Backward:
                        _forceBandCalibratedForwardHeading = heading - 180;
                        break;
                    case AdjustedHeadingCalibrationDirection.Left:
                        _forceBandCalibratedForwardHeading = heading + 90;
                        break;
                }
                // Raw headings are cached whatever the direction; the average later uses the
                // adjusted forward headings.
                _cachedCalibrationForwardHeadings.Add(heading);
                _cachedAdjustedCalibrationForwardHeadings.Add(_forceBandCalibratedForwardHeading);
            }
            else
            {
                Debug.Log("GyroAdjustedHeadingProvider.Calibrate was bypassed because calibration was disallowed.");
            }
            // Set even when calibration is bypassed, so a pending calibration is consumed. Later
            // commands then keep the earlier yaw offset together with the averaged heading.
            _isCalibrated = true;
        }

        private double GetAdjustedHeading(double heading)
        {
            float currentYaw = GetFlippedAngle(_gyroProvider.EulerAngles.z);
            // Example: forward 10 and offset 330 (gyro z 30); a later gyro z of 10 gives yaw 350,
            // so heading 100 becomes 100 - 10 - 20 = 70. No wrapping is applied, so results can
            // fall outside 0 to 360.
            return heading - _forceBandCalibratedForwardHeading - (currentYaw - _initialYawOffset);
        }

        private static float GetFlippedAngle(float initialZ)
        {
            return 360f - initialZ;
        }

        private void SendAdjustedHeadingUpdatedEvent(double adjustedHeading, double latestSpeed)
        {
            if (AdjustedHeadingUpdated != null)
            {
                AdjustedHeadingUpdated(this, new MovementDataUpdatedEventArgs()
                {
                    AdjustedHeading = adjustedHeading,
                    LatestSpeed = latestSpeed,
                });
            }
        }

        public void Cleanup()
        {
            if (_streamingAdapter != null)
            {
                _streamingAdapter.RollCommandReceived -= StreamingAdapter_RollCommandReceived;
            }
        }

        public void SetNeedsCalibration(AdjustedHeadingCalibrationDirection calibrationDirection)
        {
            // Takes effect on the next roll command, which recalibrates from the device yaw and
            // the heading at that moment.
            _isCalibrated = false;
            _calibrationDirection = calibrationDirection;
        }
        #endregion
    }
}
