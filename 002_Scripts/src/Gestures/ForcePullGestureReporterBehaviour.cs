/*
 * Reports a force pull from a ForcePull gesture delivered by the gesture adapter or, when
 * ShouldMockGesture returns true, from roll commands combined with keyboard or touch input. The
 * mock path acts only on the roll command where speed rises from nearly zero to positive. It then
 * reports if the down arrow is held or if the first touch lies in the bottom quarter of the
 * screen. Adapters are fetched lazily from their Instance members, subscribed in Start and
 * detached in OnDestroy. Reports go through SendReportedEvent to the inherited SendReported.
 */
namespace Gestures
{
    using Connection;
    using Connection.Behaviours;
    using Scripts.Connection;
    using Scripts.Drive;
    using Scripts.Gestures.Behaviours;
	using UnityEngine;

    public class ForcePullGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {
        #region Private Fields

        private IRollCommandStreamingAdapter _rollCommandStreamingAdapter;
        private IGestureAdapter _gestureAdapter;
        private IAdjustedHeadingProvider _gyroHeadingProvider;

        /// <summary>
        /// Speed of the previous roll command. It starts at 0, so the first positive speed received
        /// counts as movement starting.
        /// </summary>
        private double _lastRollCommandSpeed;

        #endregion

        #region Properties

        private IRollCommandStreamingAdapter RollCommandStreamingAdapter
        {
            get
            {
                if (_rollCommandStreamingAdapter == null)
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
                if (_gestureAdapter == null)
                {
                    _gestureAdapter = ForceBandGestureAdapterBehaviour.Instance;
                }
                return _gestureAdapter;
            }
        }

        private IAdjustedHeadingProvider GyroHeadingProvider
        {
            get
            {
                if (_gyroHeadingProvider == null)
                {
                    _gyroHeadingProvider = GyroAdjustedHeadingProviderBehaviour.Instance;
                }
                return _gyroHeadingProvider;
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
            // Subscribed in every mode, while the roll command handler above is added only when
            // mocking.
            GestureAdapter.GestureReceived += GestureAdapter_GestureReceived;
        }

        #endregion

        #region Private Methods

        private void GestureAdapter_GestureReceived(object sender, GestureReceivedEventArgs e)
        {
            if (e.Gesture == GestureType.ForcePull)
            {
                SendReportedEvent();
            }
        }

        /// <summary>
        /// Rising edge only: for speeds 0, 0.5, 0.8, 0 the inputs are checked just at 0.5. At 0.8
        /// the previous speed is no longer near zero.
        /// </summary>
        private void RollCommandStreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
            if ((e.Speed > 0) &&
                _lastRollCommandSpeed.NearlyEqual(0))
            {
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    SendReportedEvent();
                }

                // Unity touch positions are in pixels with the origin at the bottom left, so the
                // value is negative only for touches in the bottom quarter. With a height of 1000
                // the cut is 250: a touch at y 100 gives -150 and reports, while one at y 600
                // gives 350 and does not.
                if(Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    float value = touch.position.y - (Screen.height * 0.25f);
                    if(value < 0)
                    {
                        SendReportedEvent();
                    }
                }
            }

            // Stored after the checks on every command, whether or not anything was reported, so
            // the next command compares against this one.
            _lastRollCommandSpeed = e.Speed;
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
