/*
 * Reports a gesture for every roll command from the band adapter whose speed is above zero; a
 * speed of zero or below is ignored. Awake looks up the adapter singleton and subscribes, and
 * OnDestroy unsubscribes. Reports go through SendReported, so they are dropped while the gesture
 * is disabled.
 */
using Gestures;
using UnityEngine;

namespace Gestures.Behaviours
{
    public class ForceBandDrivingGestureReporter : Scripts.Gestures.Behaviours.AbstractGestureReporterBehaviour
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

        private void Awake()
        {
            this.RollCommandStreamingAdapter.RollCommandReceived += RollCommandStreamingAdapter_RollCommandReceived;

        }

        private void RollCommandStreamingAdapter_RollCommandReceived(object sender, Connection.RollCommandEventArgs e)
        {
            // A continuous stream of positive speeds produces one report per command, not one per
            // drive.
            if(e.Speed > 0)
            {
                this.SendReported();
            }
        }

        private void OnDestroy()
        {
            // Checking the field avoids a singleton lookup during teardown when no subscription
            // was made.
            if(_rollCommandStreamingAdapter != null)
            {
                this._rollCommandStreamingAdapter.RollCommandReceived -= RollCommandStreamingAdapter_RollCommandReceived;
            }
              
        }
    }
}
