/*
 * Behaviour-tree action driven by a trigger volume's events, which it subscribes to once at
 * initialisation. Entering the trigger fades the listed effect interpolators over
 * _effectFadeDuration. Staying for _stayDuration seconds deactivates the listed objects, stops the
 * audio and succeeds. Leaving before any stay event stops the audio and fails.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
	[Category("Sytavan Tasks")]
    public class DeactivateFragmentActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<FireEventsOnTriggerBehaviour> _trigger;

        public BBParameter<AudioSource> _audioSource;

        public BBParameter<List<GameObject>> _objectsToDeactivate;

        public BBParameter<List<AbstractClampedInterpolatorBehaviour>> _effectInterpolators;

        /// <summary>
        /// Handed to the trigger as its OnStayDelay, so it sets how long the volume must stay
        /// occupied before OnStay fires.
        /// </summary>
        public float _stayDuration;

        public float _effectFadeDuration;

        /// <summary>
        /// Set by the first stay event and never reset here; after that, exit events no longer fail
        /// the action.
        /// </summary>
        private bool _onStayHappened;

        protected override string OnInit()
        {
            _trigger.value.OnEnter += Trigger_OnEnter;
            _trigger.value.OnStayDelay = _stayDuration;
            _trigger.value.OnStay += Trigger_OnStay;
            _trigger.value.OnExit += Trigger_OnExit;
            return base.OnInit();
        }

        private void Trigger_OnExit(object sender, System.EventArgs e)
        {
            if (!_onStayHappened)
            {
                StopAudioSource();
                EndAction(false);
            }
        }

        private void StopAudioSource()
        {
            if (!_audioSource.isNull)
            {
                _audioSource.value.Stop();
            }
        }

        private void Trigger_OnStay(object sender, System.EventArgs e)
        {
            _onStayHappened = true;
            if (!_objectsToDeactivate.isNull)
            {
                foreach (GameObject go in _objectsToDeactivate.value)
                {
                    go.SetActive(false);
                }
            }

            StopAudioSource();
            EndAction(true);
        }

        private void Trigger_OnEnter(object sender, System.EventArgs e)
        {
            if (!_effectInterpolators.isNull)
            {
                foreach (AbstractClampedInterpolatorBehaviour interpolator in _effectInterpolators.value)
                {
                    // The false argument is the direction used elsewhere together with fade-out
                    // durations.
                    interpolator.Play(false, _effectFadeDuration);
                }
            }
        }
    }
}
