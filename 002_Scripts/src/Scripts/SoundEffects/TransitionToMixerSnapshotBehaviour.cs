using System;
using System.Collections;
using Attributes;
using UnityEngine;
using UnityEngine.Audio;

namespace Scripts.SoundEffects
{
    /// <summary>
    /// Blends the mixer to a snapshot, on Start or when asked, and raises TransitionEnded once the
    /// blend time has passed.
    /// </summary>
    public class TransitionToMixerSnapshotBehaviour : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField, Require]
        private AudioMixerSnapshot _mixerSnapshot;

        [SerializeField]
        private float _timeToReach = 1.0f;

        [SerializeField]
        private bool _transitionOnStart = true;
        #endregion // Serialized Members

        public event EventHandler<EventArgs> TransitionEnded;

        private Coroutine _transitionCoroutine;

        private void Start()
        {
            if (_transitionOnStart)
            {
                TransitionTo();
            }
        }

        /// <summary>
        /// A new call restarts the wait, so TransitionEnded is raised once, for the last call.
        /// </summary>
        public void TransitionTo()
        {
            if (_transitionCoroutine != null)
            {
                StopCoroutine(_transitionCoroutine);
            }

            _mixerSnapshot.TransitionTo(_timeToReach);
            _transitionCoroutine = StartCoroutine(WaitForTransition());
        }

        /// <summary>
        /// Mixer blends run on real time, so the wait ignores the time scale.
        /// </summary>
        private IEnumerator WaitForTransition()
        {
            if (_timeToReach > 0.0f)
            {
                yield return new WaitForSecondsRealtime(_timeToReach);
            }

            _transitionCoroutine = null;

            if (TransitionEnded != null)
            {
                TransitionEnded(this, EventArgs.Empty);
            }
        }
    }
}
