/*
 * Raises this monitor's report when the gesture adapter delivers the gesture selected in the
 * inspector. Repeats closer together than _coolOffTime seconds, measured with
 * Time.timeSinceLevelLoad, are ignored.
 */
namespace Gestures
{
	using Connection.Behaviours;
	using Scripts.Connection;
    using ModulePresentationV2;
	using System;
	using UnityEngine;

    public class ReportOnSelectedGestureReporter : AbstractMonitorBehaviour
    {
		#region Inspector Fields

		[SerializeField]
		private GestureType _expectedGesture;
		private float _lastTime;
		private float _currentTime;
		private IGestureAdapter _gestureAdapter;
		[SerializeField]
		private float _coolOffTime = 0.25f;

		#endregion

		#region Properties

		private IGestureAdapter GestureAdapter
        {
            get
            {
                if(_gestureAdapter == null)
                {
                    _gestureAdapter = ForceBandGestureAdapterBehaviour.Instance;
                }
                return _gestureAdapter;
            }
        }

        #endregion

        #region Private Methods

        private void Start()
        {
            GestureAdapter.GestureReceived += GestureAdapter_GestureReceived;

			// Starting the clock here means a matching gesture within _coolOffTime of Start is
			// also ignored.
			_currentTime = Time.timeSinceLevelLoad;
			_lastTime = Time.timeSinceLevelLoad;
		}

		private void GestureAdapter_GestureReceived(object sender, GestureReceivedEventArgs e)
        {
			_currentTime = Time.timeSinceLevelLoad;

			// Only accepted reports move _lastTime. With a 0.25 s cooldown and a report at 10.0,
			// gestures at 10.1 and 10.2 are dropped and one at 10.3 reports. Other gesture types
			// never reset the clock.
			float diffTime = _currentTime - _lastTime;
			if (e.Gesture.Equals(_expectedGesture) &&
				diffTime >= _coolOffTime)
            {
				_lastTime = Time.timeSinceLevelLoad;
				OnReported(EventArgs.Empty);
			}
        }

        private void OnDestroy()
        {
            GestureAdapter.GestureReceived -= GestureAdapter_GestureReceived;
        }

        #endregion
    }
}
