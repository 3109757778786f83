/*
 * Sets the app-wide expected connection state after a configurable delay, measured by the assigned
 * timer, which is started in Start. In the editor, Awake replaces the configured state with
 * Disconnected, so editor runs always expect disconnection from this component.
 */
using System;
using ModulePresentationV2;
using Scripts.AppFlow.Behaviours;
using Scripts.SoundEffects;
using UnityEngine;
using AppFlow;

namespace Scripts.AppFlow.Behaviours
{
    public class SetExpectedConnectionStateOnTimerExpiredBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private TimerBehaviour _timer;

        [SerializeField]
        private float _delayInSeconds;

        [SerializeField]
        private ExpectedConnectionState _expectedConnectionState;

        private IExpectedConnectionStateTracker _expectedStateTracker;
        private IExpectedConnectionStateTracker ExpectedStateTracker
        {
            get
            {
                if (null == _expectedStateTracker)
                {
                    _expectedStateTracker = SingletonBehaviour<global::AppFlow.Behaviours.ExpectedConnectionStateTrackerBehaviour>.Instance;
                }
                return _expectedStateTracker;
            }
        }

        private void Awake()
        {
            if(Application.isEditor)
            {
                // Done before the timer starts, so the handler uses Disconnected whatever the
                // inspector holds.
                _expectedConnectionState = ExpectedConnectionState.Disconnected;
            }
            // Subscribed in Awake so the handler is attached before Start begins the timer.
            _timer.Finished += Timer_Finished;
        }

        private void Start()
        {
            _timer.StartTimer(_delayInSeconds);
        }

        private void Timer_Finished(object sender, System.EventArgs e)
        {
            // The tracker is looked up when the timer expires, not at Awake.
            ExpectedStateTracker.SetExpectedConnectionState(_expectedConnectionState);
        }

        private void OnDestroy()
        {
            if(null != _timer)
            {
                _timer.Finished -= Timer_Finished;
            }
        }
    }
}
