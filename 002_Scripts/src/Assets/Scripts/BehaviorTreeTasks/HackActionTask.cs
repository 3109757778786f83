/*
 * Behaviour-tree action for a timed hack inside a trigger volume: the body in _bb8RigidBody must
 * come to rest inside the trigger and stay there for _hackSuccessDuration seconds. Each execution
 * clears the stopped flag and subscribes to the trigger's inside, exit and stay events, and OnStop
 * removes those subscriptions. Coming to rest restarts the stay timer, fades the effects out and
 * shows the progress bar. Moving again or leaving cancels with failure and fades the effects back
 * in, while the stay event after resting succeeds. Both end paths hide the progress bar first.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Effects;
using UI;
using UnityEngine;
using Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class HackActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<Rigidbody> _bb8RigidBody;

        [RequiredField]
        public BBParameter<FireEventsOnTriggerBehaviour> _trigger;

        [RequiredField]
        public BBParameter<List<AbstractClampedInterpolatorBehaviour>> _effectInterpolators;

        public BBParameter<ProgressBarModuleFactoryBehaviour> _progressBarFactory;

        public float _hackSuccessDuration;

        public float _effectFadeOutDuration;

        public float _effectFadeInDuration;

        public LockTurner _lock;

        /// <summary>
        /// True from the moment the body rests inside the trigger until a cancel; OnStay succeeds
        /// only while it is set.
        /// </summary>
        private bool _stoppedInTrigger;

        /// <summary>
        /// This is compared with the squared velocity, so 0.2 allows speeds up to about 0.447 units
        /// per second (the square root of 0.2).
        /// </summary>
        public float _stoppedVelocityToleranceSquared = 0.2f;

        protected override string OnInit()
        {
            if(!_progressBarFactory.isNull)
            {
                // Gives the progress bar the same length of time that RegisterForTriggerEvents
                // uses as the trigger's stay delay.
                _progressBarFactory.value.Duration = _hackSuccessDuration;
            }
            return base.OnInit();
        }

		protected override void OnExecute()
		{
			_stoppedInTrigger = false;
			RegisterForTriggerEvents();
			base.OnExecute();
		}

        private void RegisterForTriggerEvents()
        {
            _trigger.value.OnInside += Trigger_OnInside;
            _trigger.value.OnExit += Trigger_OnExit;
            _trigger.value.OnStayDelay = _hackSuccessDuration;
            _trigger.value.OnStay += Trigger_OnStay;
        }

        private void UnregisterForTriggerEvents()
        {
            if (!_trigger.isNull)
            {
                _trigger.value.OnInside -= Trigger_OnInside;
                _trigger.value.OnExit -= Trigger_OnExit;
                _trigger.value.OnStay -= Trigger_OnStay;
            }
        }

        private void Trigger_OnInside(object sender, EventArgs e)
        {
			if (!_stoppedInTrigger)
            {
                if (IsBB8Stopped())
                {
                    // Restarts the trigger's stay timer at the moment of rest, so the full
                    // _hackSuccessDuration counts from stopping rather than from entering.
                    _trigger.value.ResetOnStay();
                    _stoppedInTrigger = true;
                    foreach (AbstractClampedInterpolatorBehaviour interpolator in _effectInterpolators.value)
                    {
                        interpolator.Play(false, _effectFadeOutDuration);
                    }

                    if (!_progressBarFactory.isNull)
                    {
                        _progressBarFactory.value.Show();
                    }
                }

				// This runs on every inside event until the body rests, so StartUnlocking can be
				// called many times; Unity's bool conversion skips a missing lock.
				if (_lock)
				{
					_lock.StartUnlocking();
				}

            }
            else
            {
                // Once the hack has started, any motion above the tolerance cancels it.
                if (!IsBB8Stopped())
                {
                    CancelHacking();
                }
            }
        }

        private bool IsBB8Stopped()
        {
            return _bb8RigidBody.value.velocity.sqrMagnitude <= _stoppedVelocityToleranceSquared;
        }

        private void Trigger_OnStay(object sender, EventArgs e)
        {
			if (_stoppedInTrigger)
			{
				EndHackAction(true);
			}
        }

        private void Trigger_OnExit(object sender, EventArgs e)
        {
            CancelHacking();
        }

        private void CancelHacking()
        {
            _stoppedInTrigger = false;
            foreach (AbstractClampedInterpolatorBehaviour interpolator in _effectInterpolators.value)
            {
                interpolator.Play(true, _effectFadeInDuration, false);
            }
            EndHackAction(false);
        }

        private void EndHackAction(bool result)
        {
            if (!_progressBarFactory.isNull)
            {
                _progressBarFactory.value.Hide();
            }
            EndAction(result);
        }

        protected override void OnStop()
        {
            UnregisterForTriggerEvents();
            base.OnStop();
        }
    }
}
