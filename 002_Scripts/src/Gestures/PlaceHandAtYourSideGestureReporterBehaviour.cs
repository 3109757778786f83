/*
 * Reports whenever a roll command arrives with a speed below _minSpeed. The roll command adapter
 * is fetched lazily from its Instance member, subscribed in Start and detached in OnDestroy. The
 * latest speed is copied to the public CurrentSpeed field, which UpdateTextOnSpeedChangedBehaviour
 * shows on screen.
 */
using Connection;
using Connection.Behaviours;
using Scripts.Connection;
using Scripts.Gestures.Behaviours;

using System.Diagnostics;

using UnityEngine;

namespace Gestures
{
	public class PlaceHandAtYourSideGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {
        #region Private Fields

        [Attributes.Require]
		[SerializeField]
        private double _minSpeed;

		private double _currentSpeed;
		public double CurrentSpeed = 0;

        #endregion

        #region Private Accessors 

        private IRollCommandStreamingAdapter _rollCommandStreamingAdapter;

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
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reports without any roll command. Calls are removed at compile time outside builds that
        /// define UNITY_EDITOR.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void MockAccumulation()
        {
            SendReportedEvent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// There is no edge detection or cooldown. With a minimum of 10, speeds 12, 8, 5, 11 report
        /// twice, once for 8 and once for 5. A speed equal to the minimum does not report.
        /// </summary>
        private void RollCommandStreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
			_currentSpeed = e.Speed;
			CurrentSpeed = _currentSpeed;

			if (_currentSpeed < _minSpeed)
            {
                SendReportedEvent();
            }
        }

        private void SendReportedEvent()
        {
            SendReported();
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
        }

        #endregion

        #endregion
    }
}
