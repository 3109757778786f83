/*
 * A monitor that, on Awake, subscribes to roll commands from the band's roll-command streaming
 * singleton and to the streaming-started event of a serialized behaviour. It logs the speed
 * carried by each roll command it receives.
 */
using ModulePresentationV2;
using Scripts.Connection;
using UnityEngine;
using Connection;
using Connection.Behaviours;

namespace ForceAwareness.Gestures { 
    public class ArmRaisedReportedBehaviour : AbstractMonitorBehaviour 
    {
        #region FIELDS
        private IRollCommandStreamingAdapter        _rollCommandStreamingAdapter;
        /// <summary>
        /// Must be assigned in the inspector, because Awake reads it directly to subscribe to
        /// StreamingStartedListening.
        /// </summary>
        [SerializeField] [Attributes.Require]
        StartStreamingOnStartListeningCalledBehaviour _streamingStarted;
        #endregion FIELDS

        #region PROPERTIES
        /// <summary>
        /// Fetches the streaming adapter singleton on first access and caches it in the field.
        /// Awake's subscription is normally that first access.
        /// </summary>
        private IRollCommandStreamingAdapter RollCommandStreamingAdapter
        {
            get
            {
                if (_rollCommandStreamingAdapter == null)
                {
                    _rollCommandStreamingAdapter = SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>.Instance;
                }
                return _rollCommandStreamingAdapter;
            }
        }
        #endregion PROPERTIES

        private void Awake()
        {
            RollCommandStreamingAdapter.RollCommandReceived += RollCommandStreamingAdapter_RollCommandReceived;
            _streamingStarted.StreamingStartedListening += StreamingStarted;
        }

        /// <summary>
        /// Each roll command received only produces a log line with its speed.
        /// </summary>
        private void RollCommandStreamingAdapter_RollCommandReceived(object sender, RollCommandEventArgs e)
        {
            Debug.Log("ZED ArmRaisedReportedBehaviour SPEED: " + e.Speed);
        }

        private void StreamingStarted(object sender, Scripts.Connection.StreamingStartedListeningEventArgs e)
        {
            
        }
    }
}
