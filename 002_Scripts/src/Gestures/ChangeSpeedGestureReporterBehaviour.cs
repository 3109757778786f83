/*
 * Turns changes in roll speed into a gesture. Each roll command adds the absolute difference from
 * the previous speed to a running total. When the total exceeds _reportThreshold, the class
 * reports and the total restarts at zero. The total is also zeroed whenever the streaming
 * component says it has started listening. Start subscribes to both sources, and OnDestroy removes
 * both subscriptions after checking each for null.
 */
using Attributes;
using System;
using UnityEngine;

namespace Gestures
{
    public class ChangeSpeedGestureReporterBehaviour : Scripts.Gestures.Behaviours.AbstractGestureReporterBehaviour
    {
        Connection.IRollCommandStreamingAdapter _rollCommandStreamingAdapter;

        private Connection.IRollCommandStreamingAdapter RollCommandStreamingAdapter
        {
            get
            {
                if(_rollCommandStreamingAdapter == null)
                {
                    _rollCommandStreamingAdapter = Connection.ForceBandRollCommandStreamingAdapterBehaviour.Instance;
                }

                return _rollCommandStreamingAdapter;
            }
        }

        [Require, SerializeField] private Scripts.Connection.StartStreamingOnStartListeningCalledBehaviour _streamingStarted;

        /// <summary>
        /// A public copy of the running total, written with every reading and every reset; the
        /// threshold test itself uses _accumulatedSpeed.
        /// </summary>
        public double AccumulatedSpeed;

        [Require, SerializeField] private Double _reportThreshold;
        private double _accumulatedSpeed;
        private double _lastSpeed;
        /// <summary>
        /// Makes the first reading its own baseline, so it adds 0 rather than its whole speed.
        /// </summary>
        private Boolean _firstSpeedReading = true;

        private void Start()
        {
            this.RollCommandStreamingAdapter.RollCommandReceived += RollCommandStreamingAdapter_RollCommandReceived;
            _streamingStarted.StreamingStartedListening += StreamingStarted;
        }

        /// <summary>
        /// With this attribute, calls to the method are compiled out unless UNITY_EDITOR is
        /// defined, so the forced report and reset happen only in editor builds.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void MockAccumulation()
        {
            this.SendReportedEvent();
            this.ResetAccumulatedSpeed();
        }

        private void RollCommandStreamingAdapter_RollCommandReceived(object sender, Connection.RollCommandEventArgs e)
        {
            if (this._firstSpeedReading)
            {
                this._lastSpeed = e.Speed;
                this._firstSpeedReading = false;
            }

            // Example: readings 10, 30 and 20 add 0, 20 and 10, giving a total of 30. With a
            // threshold of 25, the third reading reports and resets.
            this._accumulatedSpeed += Math.Abs(e.Speed - this._lastSpeed);

            this.AccumulatedSpeed = this._accumulatedSpeed;

            this._lastSpeed = e.Speed;

            // The test is strictly greater, so a total exactly equal to the threshold waits for
            // the next change.
            if (this._accumulatedSpeed > _reportThreshold)
            {
                this.SendReportedEvent();
                this.ResetAccumulatedSpeed();
            }
        }

        private void ResetAccumulatedSpeed()
        {
            this._accumulatedSpeed = 0;
            this.AccumulatedSpeed = 0;
        }
        private void SendReportedEvent()
        {
            this.SendReported();
        }

        private void StreamingStarted(object sender, Scripts.Connection.StreamingStartedListeningEventArgs e)
        {
            // Only the total is cleared, not _lastSpeed, so the next reading is still measured
            // against the last speed seen before the reset.
            this.ResetAccumulatedSpeed();
        }

        private void OnDestroy()
        {
            UnregisterRollCommandEvents();
            
        }

        private void UnregisterRollCommandEvents()
        {
            if (_rollCommandStreamingAdapter != null)
            {
                this._rollCommandStreamingAdapter.RollCommandReceived -= RollCommandStreamingAdapter_RollCommandReceived;
            }
            if (_streamingStarted != null)
            {
                _streamingStarted.StreamingStartedListening -= StreamingStarted;
            }
        }
    }
}
