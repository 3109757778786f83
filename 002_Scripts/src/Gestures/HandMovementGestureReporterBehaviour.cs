/*
 * Reports hand movement once the total absolute heading change across roll commands passes a
 * threshold. Each roll command adds the size of its heading change since the previous command to a
 * running sum. When the sum exceeds _reportThreshold, a report is sent and the sum is cleared. The
 * sum is also cleared whenever the referenced streaming behaviour raises
 * StreamingStartedListening.
 */
using Connection;
using Connection.Behaviours;
using Scripts.Connection;
using Scripts.Gestures.Behaviours;

using System;
using System.Diagnostics;

using UnityEngine;

namespace Gestures
{
	public class HandMovementGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {
        #region Inspector Fields

        [SerializeField]
		[Attributes.Require]
		private StartStreamingOnStartListeningCalledBehaviour _streamingStarted;
		/// <summary>
		/// Public mirror of _accumulatedHeading, updated on every change and reset.
		/// UpdateTextOnHeadingAccumulatedBehaviour reads it each frame.
		/// </summary>
		public double AccumulatedHeading = 0;

		[SerializeField]
		[Attributes.Require]
		private double _reportThreshold;

        #endregion

        #region Private Fields

        private IRollCommandStreamingAdapter _rollCommandStreamingAdapter;

		private double _accumulatedHeading = 0;
        /// <summary>
        /// Lets the first roll command seed _lastHeading, so that command contributes 0 rather than
        /// its full heading.
        /// </summary>
        private bool _firstHeadingReading = true;
        private double _lastHeading = 0;

        #endregion

        #region Properties

        private IRollCommandStreamingAdapter RollCommandStreamingAdapter
        {
            get
            {
                if(_rollCommandStreamingAdapter == null)
                {
                    _rollCommandStreamingAdapter = ForceBandRollCommandStreamingAdapterBehaviour.Instance;
                }
                return _rollCommandStreamingAdapter;
            }
        }
        
        #endregion

        #region Unity Methods

        private void Start()
        {
            RollCommandStreamingAdapter.RollCommandReceived += RollCommandStreamingAdapter_RollCommandReceived;
			_streamingStarted.StreamingStartedListening += StreamingStarted;
        }

		#endregion

		#region Public Methods

		/// <summary>
		/// Calls to a Conditional method are removed at compile time wherever UNITY_EDITOR is not
		/// defined, so this report-and-reset shortcut only takes effect in the editor.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		public void MockAccumulation()
		{
			SendReportedEvent();
			ResetAccumulatedHeading();
		}

		#endregion

		#region Private Methods

		private void RollCommandStreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
            if(_firstHeadingReading)
            {
                _lastHeading = e.Heading;
                _firstHeadingReading = false;
            }

            // Direction is ignored. For example, headings 10, 40, 20, 90 add 0, 30, 20 and 70,
            // giving a sum of 120; with a threshold of 90 this reports on the last command and
            // resets to 0.
            _accumulatedHeading += Math.Abs(e.Heading - _lastHeading);
			AccumulatedHeading = _accumulatedHeading;
			_lastHeading = e.Heading;
            
            // The comparison is strictly greater, so a sum exactly equal to the threshold does not
            // report.
            if (_accumulatedHeading > _reportThreshold)
            {
                SendReportedEvent();
                ResetAccumulatedHeading();
            }
        }

		private void ResetAccumulatedHeading()
		{
			_accumulatedHeading = 0;
			AccumulatedHeading = 0;
		}

		private void SendReportedEvent()
        {
            SendReported();
        }

		private void StreamingStarted(object sender, StreamingStartedListeningEventArgs e)
		{
			ResetAccumulatedHeading();
		}

		#region Clean up methods

		private void OnDestroy()
        {
            UnregisterRollCommandEvents();
        }

        private void UnregisterRollCommandEvents()
        {
            if (_rollCommandStreamingAdapter != null)
            {
                _rollCommandStreamingAdapter.RollCommandReceived -= RollCommandStreamingAdapter_RollCommandReceived;
            }
			if (_streamingStarted != null)
			{
				_streamingStarted.StreamingStartedListening -= StreamingStarted;
			}
        }

        #endregion

        #endregion
    }
}
