/*
 * Reports a force push from a ForcePush gesture from the gesture adapter or, when
 * ShouldMockGesture returns true, from roll commands combined with keyboard or touch input. In
 * mock mode the inputs are checked only on the roll command where speed first rises above a nearly
 * zero previous speed. At that point the up, right or left arrow reports; without those keys, a
 * first touch above the bottom quarter of the screen reports. Adapters are fetched lazily from
 * their Instance members, subscribed in Start and detached in OnDestroy.
 */
namespace Gestures
{
	using Connection;
	using Scripts.Connection;
    using Connection.Behaviours;
    using Scripts.Drive;
    using Scripts.Gestures.Behaviours;
	using UnityEngine;

    public class ForcePushGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {
        #region Private Fields

        private IRollCommandStreamingAdapter _rollCommandStreamingAdapter;
        private IGestureAdapter _gestureAdapter;

        /// <summary>
        /// Previous roll command speed. It starts at 0, so the first positive command counts as
        /// movement starting.
        /// </summary>
        private double _lastRollCommandSpeed;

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

        #region Unity Methods

        private void Start()
        {
            if (ShouldMockGesture())
            {
                RollCommandStreamingAdapter.RollCommandReceived += RollCommandStreamingAdapter_RollCommandReceived;
            }
            GestureAdapter.GestureReceived += GestureAdapter_GestureReceived;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only the rising edge counts: for speeds 0, 0.4, 0.6 the input check runs once, at 0.4.
        /// </summary>
        private void RollCommandStreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
            if ((e.Speed > 0) &&
                (_lastRollCommandSpeed.NearlyEqual(0)))
            {
                if (Input.GetKey(KeyCode.UpArrow) ||
                    Input.GetKey(KeyCode.RightArrow) ||
                    Input.GetKey(KeyCode.LeftArrow))
                {
                    SendReportedEvent();
                }
                else if(Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    float value = touch.position.y - (Screen.height * 0.25f);
                    if(value > 0)
                    {
                        SendReportedEvent();
                    }
                }
            }
            // Updated on every command after the check, whether or not anything was reported.
            _lastRollCommandSpeed = e.Speed;
        }

        private void GestureAdapter_GestureReceived(object sender, GestureReceivedEventArgs e)
        {
            if (e.Gesture == GestureType.ForcePush)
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
            if (ShouldMockGesture())
            {
                UnregisterRollCommandEvents();

            }
            else
            {
                UnregisterGestureAdapterEvents();
            }
        }

        private void UnregisterRollCommandEvents()
        {
            if (_rollCommandStreamingAdapter != null)
            {
                _rollCommandStreamingAdapter.RollCommandReceived -= RollCommandStreamingAdapter_RollCommandReceived;
            }
        }

        private void UnregisterGestureAdapterEvents()
        {
            if (_gestureAdapter != null)
            {
                _gestureAdapter.GestureReceived -= GestureAdapter_GestureReceived;
            }
        }

        #endregion

        #endregion
    }
}
