/*
 * Uses the same delegation pattern as the general tracker singleton, but builds the inner
 * ExpectedConnectionStateTracker around the inspector-assigned _forceBandConnector instead of a
 * singleton adapter. The tracker is created lazily on first access, so the serialized connector
 * must be assigned before any caller reads or sets the state. Inner change events are raised again
 * with this component as sender.
 */
using System;
using AppFlow;
using UnityEngine;
using ConditionsV2;
using Scripts.Connection.Behaviours;
using Connection;
using Scripts.Connection;

namespace AppFlow.Behaviours
{
    public class ExpectedRobotConnectionStateTrackerBehaviour : SingletonBehaviour<ExpectedRobotConnectionStateTrackerBehaviour>, IExpectedConnectionStateTracker
    {
        /// <summary>
        /// Required, and passed into the tracker's constructor on first access; assigning a
        /// different connector after that has no effect because the tracker is cached.
        /// </summary>
        [Attributes.Require]
        [SerializeField]
        private Connection.Behaviours.ForceBandConnectorBehaviour _forceBandConnector;

        private IExpectedConnectionStateTracker _expectedConnectionStateTracker;
        private IExpectedConnectionStateTracker ExpectedConnectionStateTracker
        {
            get
            {
                if (_expectedConnectionStateTracker == null)
                {
                    // Built once; the null check stops repeated reads from creating more trackers
                    // and duplicate subscriptions.
                    _expectedConnectionStateTracker = new ExpectedConnectionStateTracker(_forceBandConnector);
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

        public event EventHandler<ExpectedConnectionStateArgs> ExpectedConnectionStateChanged;

        private void ExpectedConnectionStateTracker_ExpectedConnectionStateChanged(object sender, ExpectedConnectionStateArgs e)
        {
            if (ExpectedConnectionStateChanged != null)
            {
                ExpectedConnectionStateChanged(this, e);
            }
        }

        /// <summary>
        /// Unlike the general tracker behaviour, nothing is logged here; forceConnect is passed
        /// through unchanged.
        /// </summary>
        public void SetExpectedConnectionState(ExpectedConnectionState newState, bool forceConnect = false)
        {
            ExpectedConnectionStateTracker.SetExpectedConnectionState(newState, forceConnect);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Tests the field, so teardown never creates a tracker.
            if (null != _expectedConnectionStateTracker)
            {
                _expectedConnectionStateTracker.ExpectedConnectionStateChanged -= ExpectedConnectionStateTracker_ExpectedConnectionStateChanged;
            }
        }
    }
}
