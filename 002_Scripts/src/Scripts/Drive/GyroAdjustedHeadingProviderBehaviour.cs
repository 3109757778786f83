/*
 * Singleton component that exposes an adjusted heading derived from the device gyro and the force
 * band's roll commands. An inner GyroAdjustedHeadingProvider does the work; it is built lazily
 * from the ForceBandRollCommandStreamingAdapterBehaviour singleton and a GyroProvider. This class
 * re-raises the inner provider's AdjustedHeadingUpdated event with itself as sender and forwards
 * the calibration calls. OnDestroy cleans up and unsubscribes only if the inner provider was ever
 * built.
 */
using System;
using Connection;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class GyroAdjustedHeadingProviderBehaviour : SingletonBehaviour<GyroAdjustedHeadingProviderBehaviour>, IAdjustedHeadingProvider
    {
        private IRollCommandStreamingAdapter _rollCommandAdapter;
        private IGyroProvider _gyroProvider;
        private IAdjustedHeadingProvider _gyroHeadingProvider;

        /// <summary>
        /// Cached once found; stays null while the force band adapter singleton does not exist.
        /// </summary>
        private IRollCommandStreamingAdapter RollCommandAdapter { get
        {
            if (_rollCommandAdapter == null)
            {
                _rollCommandAdapter = SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>.Instance;
            }
            return _rollCommandAdapter;
        } }

        private IGyroProvider GyroValueProvider { get
        {
            if (_gyroProvider == null)
            {
                _gyroProvider = new GyroProvider();
            }
            return _gyroProvider;
        }}

        private IAdjustedHeadingProvider GyroHeadingProvider
        {
            get
            {
                if (_gyroHeadingProvider == null)
                {
                    // Built once, with whatever adapter is available at that moment, and kept
                    // afterwards.
                    _gyroHeadingProvider = new GyroAdjustedHeadingProvider(RollCommandAdapter, GyroValueProvider);
                }

                return _gyroHeadingProvider;
            }
        }

        public void Start()
        {
            // Subscribing in Start forces the inner provider to be created here if the
            // calibration methods below have not already created it.
            GyroHeadingProvider.AdjustedHeadingUpdated += GyroHeadingProvider_AdjustedHeadingUpdated;
        }

        private void GyroHeadingProvider_AdjustedHeadingUpdated(object sender, MovementDataUpdatedEventArgs e)
        {
            if (AdjustedHeadingUpdated != null)
            {
                // Subscribers receive this component as sender, not the inner provider; the event
                // data is passed through unchanged.
                AdjustedHeadingUpdated(this, e);
            }
        }

        public void Cleanup()
        {
            // Goes through the property, so it creates the inner provider if it does not exist
            // yet.
            GyroHeadingProvider.Cleanup();
        }

        public override void OnDestroy()
        {
            // Base cleanup runs first; the inner provider is then cleaned up before its event is
            // unsubscribed.
            base.OnDestroy();
            if (_gyroHeadingProvider != null)
            {
                Cleanup();
                _gyroHeadingProvider.AdjustedHeadingUpdated -= GyroHeadingProvider_AdjustedHeadingUpdated;
            }
        }

        public void ApplyCachedAverageForwardCalibration()
        {
            // Calibration calls made before Start build the inner provider early.
            GyroHeadingProvider.ApplyCachedAverageForwardCalibration();
        }

        public void SetNeedsCalibration(AdjustedHeadingCalibrationDirection calibrationDirection)
        {
            GyroHeadingProvider.SetNeedsCalibration(calibrationDirection);
        }

        public event EventHandler<MovementDataUpdatedEventArgs> AdjustedHeadingUpdated;
    }
}
