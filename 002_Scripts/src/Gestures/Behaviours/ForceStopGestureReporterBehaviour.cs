/*
 * Reports a force stop from either of two inputs: a ForceStop gesture from the gesture adapter,
 * or, when ShouldMockGesture returns true, any roll command whose speed is zero or negative. Both
 * adapters are taken lazily from their Instance members the first time the properties are read,
 * which happens in Awake when the handlers are subscribed. OnDestroy detaches through the cached
 * fields. Each matching event calls the inherited SendReported.
 */
using Connection.Behaviours;
using Scripts.Connection;
using Scripts.Gestures.Behaviours;

namespace Gestures.Behaviours
{
    public class ForceStopGestureReporterBehaviour : AbstractGestureReporterBehaviour
    {
        #region Private Fields

        private Scripts.Connection.IGestureAdapter _gestureAdapter;
		private Connection.IRollCommandStreamingAdapter _rollCommandStreamingAdapter;

        #endregion

        #region Properties

        /// <summary>
        /// Cached on first read and reused afterwards. If Instance is still null, the lookup
        /// repeats on the next read.
        /// </summary>
        private Scripts.Connection.IGestureAdapter GestureAdapter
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

        #endregion

        #region Unity Methods

        /// <summary>
        /// The gesture handler is subscribed in every mode, while the roll command handler is added
        /// only when mocking.
        /// </summary>
        private void Awake()
        {
            if (ShouldMockGesture())
            {
                RollCommandStreamingAdapter.RollCommandReceived += RollCommandStreamingAdapter_RollCommandReceived;
            }
            GestureAdapter.GestureReceived += GestureAdapter_GestureReceived;
        }

        #endregion

        #region Private Methods

        private void GestureAdapter_GestureReceived(object sender, GestureReceivedEventArgs e)
        {
            if (e.Gesture == GestureType.ForceStop)
            {
                SendReported();
            }
        }

        /// <summary>
        /// Any speed of 0 or below counts as a stop, so a stream of stationary roll commands
        /// reports on every command, not just once.
        /// </summary>
        private void RollCommandStreamingAdapter_RollCommandReceived(object sender, global::Connection.RollCommandEventArgs e)
        {
            if (e.Speed <= 0)
            {
                SendReported();
            }
        }

        #region Clean up methods

        private void OnDestroy()
        {
            if (ShouldMockGesture())
            {
                UnregisterRollCommandStreamingAdapterEvents();
            }
            else
            {
                UnregisterGestureAdapterEvents();
            }
        }

        /// <summary>
        /// Reads the cached field rather than the property, so teardown triggers no new lookup. A
        /// null field means nothing was subscribed through it, because subscribing through a null
        /// adapter would have thrown.
        /// </summary>
        private void UnregisterRollCommandStreamingAdapterEvents()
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
