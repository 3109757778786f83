/*
 * Waits for the first of several serialized conditions to be met, then sets Connected as the
 * expected connection state. Awake subscribes to every condition, the first Met sets the expected
 * state and unsubscribes from all of them, and OnDestroy unsubscribes if that has not happened
 * yet.
 */
using Attributes;
using ConditionsV2;
using Scripts.Connection;
using UnityEngine;

namespace Connection
{
    public class ConditionalForceBandConnectorBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        private AppFlow.IExpectedConnectionStateTracker _expectedConnectionStateTracker;
        /// <summary>
        /// Fetched from the tracker singleton on first use, so the lookup happens when a condition
        /// is met, not in Awake.
        /// </summary>
        private AppFlow.IExpectedConnectionStateTracker ExpectedConnectionStateTracker
        {
            get
            {
                if(_expectedConnectionStateTracker == null)
                {
                    _expectedConnectionStateTracker = AppFlow.Behaviours.ExpectedConnectionStateTrackerBehaviour.Instance;
                }
                return _expectedConnectionStateTracker;
            }
        }

        /// <summary>
        /// Guards UnregisterConditionEvents so the unsubscribe loop runs at most once, whether Met
        /// or OnDestroy triggers it.
        /// </summary>
        private bool _cleanedUp;

        private void Awake()
        {
            for(int i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            ExpectedConnectionStateTracker.SetExpectedConnectionState(AppFlow.ExpectedConnectionState.Connected, false);
            UnregisterConditionEvents();
        }

        private void OnDestroy()
        {
            UnregisterConditionEvents();
        }

        private void UnregisterConditionEvents()
        {
            if(!_cleanedUp)
            {
                for(int i = 0; i < _conditions.Length; i++)
                {
                    if(_conditions[i] != null)
                    {
                        _conditions[i].Met -= Condition_Met;
                    }
                }
                _cleanedUp = true;
            }
        }
    }
}
