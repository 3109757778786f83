/*
 * Adds a random wait, drawn from _playDelay on every call, before one-shots and full plays; loop
 * iterations and FadeTo clips also pass through this delayed StartPlaying.
 */
using System.Collections;
using UnityEngine;

namespace Scripts.SoundEffects
{
    public class DelayedBankedAudioSourceBehaviour : BankedAudioSourceBehaviour
    {
        #region Serialized Members

        [SerializeField]
        private Vector2 _playDelay = Vector2.zero;

        #endregion //Serialized Members

        private Coroutine _playDelayCR;

        public override void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                // Delayed one-shots aren't tracked, so Stop doesn't cancel them.
                StartCoroutine(PlayOneShotWithDelay(clip));
            }
        }

        IEnumerator PlayOneShotWithDelay(AudioClip clip)
        {
            float delay = Random.Range(_playDelay.x, _playDelay.y);
            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }
            base.PlayOneShot(clip);
        }

        protected override void StartPlaying(AudioClip clip)
        {
            // While a start is pending, new requests are dropped unless _interruptIfPlaying is
            // set; in that case the new request replaces the pending one, and a null clip just
            // cancels it.
            if (_interruptIfPlaying || _playDelayCR == null)
            {
                StopCR(ref _playDelayCR);

                if (clip != null)
                {
                    _playDelayCR = StartCoroutine(StartPlayingWithDelay(clip));
                }
            }
        }

        public override void Stop()
        {
            StopCR(ref _playDelayCR);
            base.Stop();
        }

        IEnumerator StartPlayingWithDelay(AudioClip clip)
        {
            float delay = Random.Range(_playDelay.x, _playDelay.y);
            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }
            // Cleared before the base call so later requests aren't dropped.
            _playDelayCR = null;
            base.StartPlaying(clip);
        }
    }
}
