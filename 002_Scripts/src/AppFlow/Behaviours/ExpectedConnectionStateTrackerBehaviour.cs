/*
 * Exposes a scene-wide singleton that records which connection state the app expects, and hands
 * all the work to an ExpectedConnectionStateTracker built around the
 * AbstractConnectionAdapterBehaviour singleton. The adapter and the tracker are both resolved
 * lazily on first use, so that singleton must exist by the time any member here is first touched.
 * Change events from the inner tracker are raised again from this component, with itself as
 * sender, and OnDestroy removes that forwarding.
 */
using System;
using AppFlow;
using Scripts.Connection.Behaviours;

using UnityEngine;

namespace AppFlow.Behaviours
{
    public class ExpectedConnectionStateTrackerBehaviour : SingletonBehaviour<ExpectedConnectionStateTrackerBehaviour>, IExpectedConnectionStateTracker
    {
        public event EventHandler<ExpectedConnectionStateArgs> ExpectedConnectionStateChanged;

        /// <summary>
        /// Cached adapter, filled from the singleton on the first read of ConnectionAdapter.
        /// </summary>
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        private IExpectedConnectionStateTracker _expectedConnectionStateTracker;

        
        private IExpectedConnectionStateTracker ExpectedConnectionStateTracker
        {
            get
            {
                if (_expectedConnectionStateTracker == null)
                {
                    // Building the tracker is what pulls in the adapter, so the first call to
                    // CurrentExpectedConnectionState or SetExpectedConnectionState fixes the
                    // adapter used for this component's whole lifetime.
                    _expectedConnectionStateTracker = new ExpectedConnectionStateTracker(ConnectionAdapter);

                    // Subscribed only inside the null check, so each inner change is forwarded
                    // once and never through duplicate handlers.
                    _expectedConnectionStateTracker.ExpectedConnectionStateChanged += ExpectedConnectionStateTracker_ExpectedConnectionStateChanged;
                }
                return _expectedConnectionStateTracker;
            }
        }

        public ExpectedConnectionState CurrentExpectedConnectionState
        {
            get
            {
                return ExpectedConnectionStateTracker.CurrentExpectedConnectionState;
            }
        }

        private void ExpectedConnectionStateTracker_ExpectedConnectionStateChanged(object sender, ExpectedConnectionStateArgs e)
        {
            // The event is raised only when someone listens, and the sender becomes this component
            // rather than the inner tracker.
            if(ExpectedConnectionStateChanged != null)
            {
                ExpectedConnectionStateChanged(this, e);
            }
        }

        public void SetExpectedConnectionState(ExpectedConnectionState newState, bool forceConnect = false)
        {
            Debug.Log("ExpectedConnectionStateTrackerBehaviour+SetExpectedConnectionState: " + newState);

            ExpectedConnectionStateTracker.SetExpectedConnectionState(newState, forceConnect);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Tests the field rather than the property, so destroying a component that was never
            // used does not build a tracker just to unsubscribe from it.
            if (_expectedConnectionStateTracker != null)
            {
                _expectedConnectionStateTracker.ExpectedConnectionStateChanged -= ExpectedConnectionStateTracker_ExpectedConnectionStateChanged;
            }
        }
    }
}
