/*
 * Reports as a monitor each time the assigned mixer snapshot transition ends, passing on nothing
 * from the original event arguments. It subscribes in Awake, so the transition behaviour must be
 * assigned by then. OnDestroy handles the case where that behaviour was already destroyed.
 */
using System;
using UnityEngine;

using ModulePresentationV2;
using Scripts.SoundEffects;

namespace Scripts.Video
{
    public class ReportOnMixerSnapshotTransitionedBehaviour : AbstractMonitorBehaviour
    {
        [SerializeField]
        private TransitionToMixerSnapshotBehaviour _transitionToSnapshotBehaviour;

        void Awake()
        {
            _transitionToSnapshotBehaviour.TransitionEnded += _transitionToSnapshotBehaviour_TransitionEnded;
        }

        private void _transitionToSnapshotBehaviour_TransitionEnded(object sender, EventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        void OnDestroy()
        {
            if (_transitionToSnapshotBehaviour != null)
            {
                _transitionToSnapshotBehaviour.TransitionEnded -= _transitionToSnapshotBehaviour_TransitionEnded;
            }
        }
    }
}
