/*
 * Plays camera effects by firing Animator triggers, and can fire a stop trigger after a delay
 * through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cameras
{
    [RequireComponent(typeof(Animator))]
    public class CameraEffectsPlayerBehaviour : MonoBehaviour
    {
        private const string _stopTrigger = "stop";

        private Animator _animator;

        void Start()
        {
            _animator = GetComponent<Animator>();
        }

        /// <summary>
        /// A duration of zero or less, including the default -1, leaves the effect running with no
        /// automatic stop.
        /// </summary>
        public void PlayEffect(string triggerName, float duration = -1)
        {
            _animator.SetTrigger(triggerName);

            if (duration > 0)
            {
                // Each call starts its own coroutine, so overlapping calls each fire stop when
                // their own delay ends.
                StartCoroutine(CR_StopAfterDelay(duration));
            }
        }

        IEnumerator CR_StopAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);

            _animator.SetTrigger(_stopTrigger);
        }
    }
}
