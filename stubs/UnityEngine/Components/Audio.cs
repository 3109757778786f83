// Stand-in for the engine's audio: AudioClip (a length, no samples), AudioSource (playing from Play
// until the clip's length has passed on the simulated clock, or Stop; pause, one-shots, volume,
// pitch, loop) and, in UnityEngine.Audio, AudioMixer (exposed parameters, snapshots) and
// AudioMixerSnapshot. No sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int _samples;
        private int _frequency;

        private AudioClip()
        {
        }

        /// <summary>Seconds: samples over frequency.</summary>
        public float length
        {
            get { return _frequency > 0 ? (float)_samples / _frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0)
            {
                throw new ArgumentException("Length of created clip must be larger than 0");
            }

            if (channels <= 0)
            {
                throw new ArgumentException("Number of channels in created clip must be greater than 0");
            }

            if (frequency <= 0)
            {
                throw new ArgumentException("Frequency in created clip must be greater than 0");
            }

            return new AudioClip { name = name ?? string.Empty, _samples = lengthSamples, _frequency = frequency };
        }
    }

    /// <summary>
    /// Audio runs on the unscaled clock, as the engine's sound does: Time.timeScale does not slow it.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private float _pitch = 1f;
        private float _volume = 1f;

        // Run-time state, not copied by Instantiate: whether the clip plays, how far in it is
        // (seconds) at the clock reading noted, whether it is paused, and the one-shots' ends.
        [NonSerialized] private bool _playing;
        [NonSerialized] private bool _paused;
        [NonSerialized] private float _position;
        [NonSerialized] private float _noted;
        [NonSerialized] private List<float> _oneShotsLeft;

        public AudioClip clip { get; set; }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return _pitch; }
            set
            {
                Advance();
                _pitch = value;
            }
        }

        public bool loop { get; set; }

        /// <summary>True while the clip, or a one-shot, still has time left to play and is not paused.</summary>
        public bool isPlaying
        {
            get
            {
                Advance();
                return !_paused && (_playing || (_oneShotsLeft != null && _oneShotsLeft.Count > 0));
            }
        }

        /// <summary>Starts the clip from its beginning (a disabled source only warns, as in the engine).</summary>
        public void Play()
        {
            if (!CanPlay())
            {
                return;
            }

            Advance();
            _position = 0f;
            _paused = false;
            _playing = clip != null && (clip.length > 0f || loop);
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
            _position = 0f;
            _oneShotsLeft = null;
        }

        public void Pause()
        {
            Advance();
            _paused = true;
        }

        public void UnPause()
        {
            Advance();
            _paused = false;
        }

        /// <summary>Plays the clip over whatever plays already; it ends after its own length.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !CanPlay())
            {
                return;
            }

            Advance();
            if (_oneShotsLeft == null)
            {
                _oneShotsLeft = new List<float>();
            }

            _oneShotsLeft.Add(clip.length);
        }

        private bool CanPlay()
        {
            if (gameObject == null || !isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the play position on by the clock time since the last call (pitch-scaled, nothing
        /// while paused), ending or wrapping the clip at its length. A source that was switched off
        /// stops, as the engine stops it.
        /// </summary>
        private void Advance()
        {
            var now = Time.unscaledTime;
            var elapsed = (now - _noted) * Math.Abs(_pitch);
            _noted = now;
            if (gameObject == null || !isActiveAndEnabled)
            {
                Stop();
                return;
            }

            if (_paused || elapsed <= 0f)
            {
                return;
            }

            if (_oneShotsLeft != null)
            {
                _oneShotsLeft = _oneShotsLeft.Select(left => left - elapsed).Where(left => left > 0f).ToList();
            }

            if (!_playing)
            {
                return;
            }

            var length = clip != null ? clip.length : 0f;
            _position += elapsed;
            if (_position < length)
            {
                return;
            }

            if (loop && length > 0f)
            {
                _position %= length;
            }
            else if (!loop)
            {
                _playing = false;
                _position = 0f;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset: the host names its exposed parameters and snapshots through ComponentsHost.</summary>
    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> ExposedParameters = new Dictionary<string, float>();
        internal readonly List<AudioMixerSnapshot> Snapshots = new List<AudioMixerSnapshot>();

        internal AudioMixer()
        {
        }

        /// <summary>The snapshot last transitioned to, and the seconds that transition was given.</summary>
        internal AudioMixerSnapshot CurrentSnapshot;
        internal float LastTransitionTime;

        /// <summary>False when no parameter of that name is exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            if (name == null || !ExposedParameters.ContainsKey(name))
            {
                return false;
            }

            ExposedParameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            value = 0f;
            return name != null && ExposedParameters.TryGetValue(name, out value);
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            return Snapshots.FirstOrDefault(s => s.name == name);
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer mixer, string snapshotName)
        {
            Mixer = mixer;
            name = snapshotName;
        }

        internal readonly AudioMixer Mixer;

        /// <summary>Makes this the mixer's current snapshot, reached over the given seconds.</summary>
        public void TransitionTo(float timeToReach)
        {
            Mixer.CurrentSnapshot = this;
            Mixer.LastTransitionTime = timeToReach;
        }
    }
}
