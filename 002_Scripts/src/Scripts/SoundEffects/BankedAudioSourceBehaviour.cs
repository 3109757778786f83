/*
 * Plays clips from an AudioBank on one AudioSource and raises Started, Finished and Stopped around
 * each playback. Every full play goes through StartPlaying. When the AudioSource itself isn't set
 * to loop, StartPlaying starts a ReportFinished watcher. When the clip ends, that watcher raises
 * Finished and then either schedules the next loop through LoopDelay or completes a running fade.
 * Fade ramps the volume to zero and ends in Stop, and FadeTo hooks a Stopped handler so its clip
 * starts only after that stop. One-shots skip all of this and only respect Mute.
 */
using System;
using System.Collections;
using UnityEngine;
using Attributes;

namespace Scripts.SoundEffects
{
    public class BankedAudioSourceBehaviour : MonoBehaviour
    {
        #region Serialized Members

        [SerializeField, Require]
        private AudioSource _source;
        [SerializeField]
        private AudioBank _bank;
        [SerializeField]
        private bool _playOnAwake;
        /// <summary>
        /// When set, each StartPlaying calls Stop first, so a new request replaces the current clip
        /// instead of being ignored while the source is busy.
        /// </summary>
        [SerializeField]
        protected bool _interruptIfPlaying;
        [SerializeField]
        private bool _loop;
        [SerializeField]
        private bool _randomClipOnLoop = true;
        [SerializeField]
        private Vector2 _loopDelay = Vector2.zero;
        #endregion

        public event EventHandler<AudioClipEventArgs> Started;
        public event EventHandler<AudioClipEventArgs> Finished;
        public event EventHandler<EventArgs> Stopped;

        public AudioSource Source { get { return _source; } }
        public bool IsPlaying { get { return _source.isPlaying; } }
        public bool IsFading { get { return _fadeCR != null; } }
        
        private bool _mute;
        public bool Mute 
        { 
            get { return _mute; }
            // Muting stops current playback first; while muted, StartPlaying and PlayOneShot do
            // nothing, and unmuting restarts nothing.
            set
            {
                if(value)
                    Stop();
                _mute = value;
            }
        }
        
        private Coroutine _reportFinishedCR;
        private Coroutine _loopDelayCR;
        private Coroutine _fadeCR;
        /// <summary>
        /// Volume saved when a fade begins and written back when the fade ends or is cancelled, so
        /// the next play starts at the original level rather than at zero.
        /// </summary>
        private float _volumeAtFadeStart = 1.0f;
        /// <summary>
        /// Set by Pause so ReportFinished doesn't take a paused source, whose isPlaying is false,
        /// for a finished one.
        /// </summary>
        private bool _paused;

        /// <summary>
        /// The pending FadeTo handler, kept in a field so a later FadeTo can unsubscribe it and
        /// only the newest target clip is started.
        /// </summary>
        private EventHandler<EventArgs> StartAfterFadeEnd;

        public bool Loop
        {
            get
            {
                return _loop;
            }
            set
            {
                //stop any current loop delay method
                if (!value && _loopDelayCR != null)
                {
                    StopCoroutine(_loopDelayCR);
                    _loopDelayCR = null;
                }
                
                _loop = value;
            }
        }

        protected virtual void Awake() 
        {
            if (_playOnAwake) 
                Play();
        }

        public void PlayOneShot()
        {
            PlayOneShot(GetClipFromBank(_bank));
        }

        public void PlayOneShot(AudioBank bank)
        {
            PlayOneShot(GetClipFromBank(bank));
        }

        public void PlayOneShot(int clipIndex)
        {
            PlayOneShot(_bank.GetClip(clipIndex));
        }

        private void PlayOneShot(BankedClip clip)
        {
            if (clip != null)
            {
                PlayOneShot(clip.Clip);
            }
        }

        public virtual void PlayOneShot(AudioClip clip)
        {
            if (_source != null && clip != null && !_mute)
            {
                _source.PlayOneShot(clip);
            }
        }

        public void Play(AudioBank bank)
        {
            StartPlaying(GetClipFromBank(bank));
        }

        public void Play(AudioClip clip)
        {
            StartPlaying(clip);
        }

        public void Play(int clipIndex)
        {
            StartPlaying(_bank.GetClip(clipIndex));
        }

        public void Play()
        {
            StartPlaying(GetClipFromBank(_bank));
        }

        public void FadeToNext(float fadeTime = 1.0f)
        {
            BankedClip clipToPlay = _bank.GetClip();
            FadeTo(clipToPlay, fadeTime);
        }

        public void FadeTo(int clipIndex, float fadeTime = 1.0f)
        {
            BankedClip clipToPlay = _bank.GetClip(clipIndex);
            FadeTo(clipToPlay, fadeTime);
        }

        private void FadeTo(BankedClip bankedClip, float fadeTime)
        {
            AudioClip clipToPlay = null;
            if (bankedClip != null)
                clipToPlay = bankedClip.Clip;
            FadeTo(clipToPlay, fadeTime);
        }

        /// <summary>
        /// If a fade is already running, Fade ignores this call but the handler is still replaced,
        /// so the running fade ends by starting this clip; the handler removes itself after one
        /// run.
        /// </summary>
        public void FadeTo(AudioClip clip, float fadeTime = 1.0f)
        {
            Stopped -= StartAfterFadeEnd;
            StartAfterFadeEnd = (s,e) => {
                StartPlaying(clip);
                Stopped -= StartAfterFadeEnd;
            };
            Stopped += StartAfterFadeEnd;

            Fade(fadeTime);
        }

        private void StartPlaying(BankedClip bankedClip)
        {
            if (bankedClip != null)
                StartPlaying(bankedClip.Clip);
        }

        /// <summary>
        /// Starts the clip only when the source is idle and no loop delay is pending. Otherwise, if
        /// a fade is running, the fade is cancelled and the volume restored, so a play request
        /// during a fade keeps the current clip at its pre-fade level.
        /// </summary>
        protected virtual void StartPlaying(AudioClip clip)
        {
            if (_source != null && !_mute)
            {
                // Stop raises Stopped when it ended anything, which also runs a pending FadeTo
                // handler before this method continues.
                if (_interruptIfPlaying)
                    Stop();
                if (!_source.isPlaying && _loopDelayCR == null && clip != null)
                {
                    _source.clip = clip;
                    _source.Play();
                    _paused = false;

                    if (Started != null)
                        Started(this, new AudioClipEventArgs(clip));

                    // Checks the AudioSource's own loop flag, not _loop: a natively looping source
                    // never ends, so no watcher is started and Finished is never raised for it.
                    if (!_source.loop)
                        _reportFinishedCR = StartCoroutine(ReportFinished(clip));
                }
                else if(StopCR(ref _fadeCR))
                {
                    _source.volume = _volumeAtFadeStart;
                }
            }
            else
            {
                Debug.LogWarning("Warning in BankedAudioSourceBehaviour.StartPlaying - _source is null.");
            }
        }

        /// <summary>
        /// Ends the clip and cancels the finish watcher, loop delay and fade; Stopped is raised
        /// only if one of these was actually active, so stopping an idle source is silent.
        /// </summary>
        public virtual void Stop()
        {
            //report something actually stoppedon stopped
            bool stoppedSomething = false;
            if (_source.isPlaying)
            {
                _source.Stop();
                stoppedSomething = true;
            }
            stoppedSomething |= StopCR(ref _reportFinishedCR);
            stoppedSomething |= StopCR(ref _loopDelayCR);
            if(StopCR(ref _fadeCR))
            {
                _source.Stop();
                _source.volume = _volumeAtFadeStart;
                stoppedSomething = true;
            }

            if(stoppedSomething && Stopped != null)
            {
                Stopped(this, EventArgs.Empty);
            }
        }

        public void Fade(float fadeTime = 1.0f)
        {
            if (_fadeCR == null)
                _fadeCR = StartCoroutine(Fading(fadeTime));
        }

        public void StartLooping()
        {
            Loop = true;
            if (!_source.isPlaying && _loopDelayCR == null)
            {
                Play();
            }
        }

        public void StopLooping()
        {
            Loop = false;
        }

        /// <summary>
        /// Polls once per frame until the clip has ended and isn't paused; Stop cancels this
        /// coroutine, which keeps Finished from firing.
        /// </summary>
        IEnumerator ReportFinished(AudioClip clip)
        {
            while (_source.isPlaying || _paused)
            {
                yield return null;
            }

            _reportFinishedCR = null;
            if (Finished != null)
            {
                Finished(this, new AudioClipEventArgs(clip));
            }

            // If the clip ran out during a fade, the fade is cancelled, the volume restored and
            // Stopped raised here so a pending FadeTo clip still starts; no loop is scheduled
            // then.
            if( StopCR(ref _fadeCR) )
            {
                _source.volume = _volumeAtFadeStart;
                if (Stopped != null)
                    Stopped(this, EventArgs.Empty);
            }
            else if (_loop && _loopDelayCR == null)
            {
                _loopDelayCR = StartCoroutine(LoopDelay(clip));
            }
        }

        IEnumerator LoopDelay(AudioClip lastPlayedClip)
        {
            yield return null;

            // Example: with _loopDelay (0.5, 2) the next clip starts 0.5 to 2 seconds after the
            // first frame; with the default (0, 0), after just that one frame.
            float delay = UnityEngine.Random.Range(_loopDelay.x, _loopDelay.y);

            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }

            // Cleared before Play because StartPlaying refuses to start while _loopDelayCR is set.
            _loopDelayCR = null;

            if (_randomClipOnLoop)
            {
                Play();
            }
            else
            {
                Play(lastPlayedClip);
            }
        }

        /// <summary>
        /// Cancels any pending loop delay so the faded clip isn't followed by another. Example:
        /// from volume 0.8 with fadeTime 1, after 0.5 seconds the volume is 0.4; Lerp clamps, so an
        /// overshooting last frame gives exactly 0.
        /// </summary>
        private IEnumerator Fading(float fadeTime)
        {
            _volumeAtFadeStart = _source.volume;
            float fadeTimeAccumulated = 0.0f;
            StopCR(ref _loopDelayCR);

            // A zero or negative fadeTime waits one frame and skips the loop, so there is no
            // division by zero, then stops at once.
            if (fadeTime <= 0.0f)
                yield return null;

            while (fadeTimeAccumulated < fadeTime)
            {
                yield return null;
                fadeTimeAccumulated += Time.deltaTime;
                _source.volume = Mathf.Lerp(_volumeAtFadeStart, 0.0f, (fadeTimeAccumulated / fadeTime));
            }

            Stop();
        }

        private BankedClip GetClipFromBank(AudioBank bank)
        {
            if (bank != null)
            {
                return bank.GetClip();
            }
            else
            {
                Debug.LogError("Attempted to play a null bank on " + name);
                return null;
            }
        }

        public void Pause()
        {
            _source.Pause();
            _paused = true;
        }

        public void UnPause()
        {
            _source.UnPause();
            _paused = false;
        }

        /// <summary>
        /// Stops the coroutine if there is one, always clears the reference, and returns whether
        /// anything was running, which callers use to restore volume or raise Stopped.
        /// </summary>
        protected bool StopCR(ref Coroutine cr) 
        {
            bool result = false;
            if (cr != null) 
            {
                StopCoroutine(cr);
                result = true;
            }
            cr = null;
            return result;
        }
    }
}
