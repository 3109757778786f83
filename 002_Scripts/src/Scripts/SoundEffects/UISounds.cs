using System;
using System.Collections.Generic;
using UnityEngine;
using Attributes;

namespace Scripts.SoundEffects
{
    /// <summary>
    /// Scene singleton that plays the shared interface sounds as one-shots on one AudioSource and
    /// a looping music track on another. Each Sound and Music value is mapped to clips in the
    /// inspector.
    /// </summary>
    public class UISounds : SingletonBehaviour<UISounds>, ISoundManager
    {
        #region Serialized Members

        [SerializeField, Require]
        private AudioSource _soundSource;

        [SerializeField]
        private AudioSource _musicSource;

        [SerializeField]
        private List<SoundEntry> _sounds = new List<SoundEntry>();

        [SerializeField]
        private List<MusicEntry> _music = new List<MusicEntry>();

        #endregion // Serialized Members

        private bool _hasLatestMusic;
        private Music _latestMusic;

        /// <summary>
        /// Sound.None plays nothing. A sound with no clip mapped is logged and skipped.
        /// </summary>
        public void PlaySound(Sound sound)
        {
            if (sound == Sound.None)
            {
                return;
            }

            AudioClip clip = GetSoundClip(sound);
            if (clip == null)
            {
                Debug.LogWarning("UISounds + No clip mapped for sound " + sound);
                return;
            }

            if (_soundSource == null)
            {
                Debug.LogWarning("UISounds + _soundSource is null.");
                return;
            }

            _soundSource.PlayOneShot(clip);
        }

        /// <summary>
        /// Replaces any playing track and loops the new one. The track is remembered for
        /// RestartLatestMusic even when it has no clip.
        /// </summary>
        public void StartMusic(Music music)
        {
            _latestMusic = music;
            _hasLatestMusic = true;

            AudioClip clip = GetMusicClip(music);
            if (clip == null)
            {
                Debug.LogWarning("UISounds + No clip mapped for music " + music);
                return;
            }

            if (_musicSource == null)
            {
                Debug.LogWarning("UISounds + _musicSource is null.");
                return;
            }

            _musicSource.Stop();
            _musicSource.clip = clip;
            _musicSource.loop = true;
            _musicSource.Play();
        }

        /// <summary>
        /// Does nothing until StartMusic has been called once.
        /// </summary>
        public void RestartLatestMusic()
        {
            if (_hasLatestMusic)
            {
                StartMusic(_latestMusic);
            }
        }

        public void StopMusic()
        {
            if (_musicSource != null)
            {
                _musicSource.Stop();
            }
        }

        private AudioClip GetSoundClip(Sound sound)
        {
            foreach (SoundEntry entry in _sounds)
            {
                if (entry != null && entry.Sound == sound)
                {
                    BankedClip bankedClip = entry.Bank != null ? entry.Bank.GetClip() : null;
                    return bankedClip != null ? bankedClip.Clip : null;
                }
            }
            return null;
        }

        private AudioClip GetMusicClip(Music music)
        {
            foreach (MusicEntry entry in _music)
            {
                if (entry != null && entry.Music == music)
                {
                    return entry.Clip;
                }
            }
            return null;
        }

        #region Entries

        /// <summary>
        /// A sound and the bank a clip is picked from each time it plays.
        /// </summary>
        [Serializable]
        public class SoundEntry
        {
            [SerializeField]
            private Sound _sound;
            [SerializeField]
            private AudioBank _bank;

            public Sound Sound { get { return _sound; } }
            public AudioBank Bank { get { return _bank; } }
        }

        [Serializable]
        public class MusicEntry
        {
            [SerializeField]
            private Music _music;
            [SerializeField]
            private AudioClip _clip;

            public Music Music { get { return _music; } }
            public AudioClip Clip { get { return _clip; } }
        }

        #endregion
    }
}
