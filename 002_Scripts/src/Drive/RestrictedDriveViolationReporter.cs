/*
 * Reports when roll commands ask for movement but the velocity driver produces no drive vector.
 * The constructor subscribes to both sources. The latest requested speed is stored, and each
 * drive-vector change is checked against it. Violated is raised once when this condition begins,
 * and again only after a drive-vector change that does not meet it. Cleanup removes both
 * subscriptions.
 */
using System;
using Connection;
using Scripts.Drive;
using Utilities;

namespace Drive
{
    public class RestrictedDriveViolationReporter : IViolationReporter
    {
        private IRollCommandStreamingAdapter _rollCommandStreamingAdapter;
        private IVelocityDriver _velocityDriver;
        private double _latestRollSpeed;
        /// <summary>
        /// True while a violation is in progress; it stops Violated from being raised again for
        /// every zero drive vector in the same episode.
        /// </summary>
        private bool _currentlyViolatingRestrictedVector;

        public event EventHandler<EventArgs> Violated;

        public RestrictedDriveViolationReporter(IRollCommandStreamingAdapter rollCommandStreamingAdapter, IVelocityDriver velocityDriver)
        {
            _rollCommandStreamingAdapter = rollCommandStreamingAdapter;
            // Both arguments must be non-null, since the constructor subscribes to them at once.
            _rollCommandStreamingAdapter.RollCommandReceived += RollCommandStreamingAdapter_RollCommandReceived;

            _velocityDriver = velocityDriver;
            _velocityDriver.DriveVectorChanged += VelocityDriver_DriveVectorChanged;

        }

        void RollCommandStreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
            _latestRollSpeed = e.Speed;
        }

        void VelocityDriver_DriveVectorChanged(object sender, DriveVectorChangedEventArgs e)
        {
            // Example: with speed 1 and drive vectors 0, 0, nonzero, 0, Violated is raised on the
            // first and the last only.
            if (_latestRollSpeed > 0)
            {
                if (e.DriveVector.sqrMagnitude.NearlyEqual(0))
                {
                    if (!_currentlyViolatingRestrictedVector)
                    {
                        _currentlyViolatingRestrictedVector = true;
                        SendRestrictionViolatedEvent();                        
                    }

                    // Returning here keeps the flag set for the rest of the episode.
                    return;
                }
            }

            if (_currentlyViolatingRestrictedVector)
            {
                _currentlyViolatingRestrictedVector = false;
            }
        }

        private void SendRestrictionViolatedEvent()
        {
            if (Violated != null)
            {
                Violated(this, EventArgs.Empty);
            }
        }

        public void Cleanup()
        {
            if (_rollCommandStreamingAdapter != null)
            {
                _rollCommandStreamingAdapter.RollCommandReceived -= RollCommandStreamingAdapter_RollCommandReceived;                
            }

            if (_velocityDriver != null)
            {
                _velocityDriver.DriveVectorChanged -= VelocityDriver_DriveVectorChanged;                
            }

        }
    }
}
