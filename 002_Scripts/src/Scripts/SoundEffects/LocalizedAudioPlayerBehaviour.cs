/*
 * Plays voice clips looked up by key, loading each key's clip for the current language once in
 * Awake from its SerializedLocalAudioClip. Play stops the current clip, starts the new one, counts
 * the play and raises Started, and a timer coroutine raises Finished after the clip's length. On
 * destroy, every loaded clip is unloaded and any keys never played are logged as one error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

namespace Scripts.SoundEffects
{
    /// <summary>
    /// Play localized audio based on keys
    /// </summary>
    public class LocalizedAudioPlayerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// A struct, so Play stores the copy with its new TimesPlayed back in the dictionary.
        /// </summary>
        struct LocalizedAudioClip
        {
            private AudioClip _clip;
            public LocalizedAudioClip(AudioClip clip)
            {
                _clip = clip;
                TimesPlayed = 0;
            }

            public AudioClip Clip {get { return _clip; }}
            public int TimesPlayed { get; set; }
        }
        
        public event EventHandler<AudioClipEventArgs> Started;
        public event EventHandler<AudioClipEventArgs> Finished;

        #region Serialized Members
        [SerializeField]
        private AudioSource _source;
        
        [SerializeField] 
        private List<SerializedLocalAudioClip> _serializedClips = new List<SerializedLocalAudioClip>();

        #endregion // Serialized Members

        /// <summary>
        /// Filled only in Awake, so changing the language afterwards doesn't change which clips
        /// play.
        /// </summary>
        private Dictionary<string, LocalizedAudioClip> _clips = new Dictionary<string, LocalizedAudioClip>();  

        void Awake()
        {
            for (int i = 0; i < _serializedClips.Count; ++i)
            {
                SerializedLocalAudioClip serializedLocalClip = _serializedClips[i];

                // On duplicate keys the first entry wins and later ones only log an error.
                if (!_clips.ContainsKey(serializedLocalClip.Key))
                {
                    _clips[serializedLocalClip.Key] = new LocalizedAudioClip(serializedLocalClip.GetAudioClipForCurrentLanguage());
                }
                else
                {
                    Debug.LogError("LocalizedAudioBehaviour has multiple clips with the same key \"" + serializedLocalClip.Key + "\"");
                }
            }
        }

        public bool IsPlaying()
        {
            return _source.isPlaying;
        }
        
        /// <summary>
        /// Returns 0 when the key is unknown or its clip failed to load.
        /// </summary>
        public float GetClipLength(string key)
        {
            float lengthResult = 0.0f;
            LocalizedAudioClip localizedAudioClip;
            if (_clips.TryGetValue(key, out localizedAudioClip) && localizedAudioClip.Clip != null)
            {
                lengthResult = localizedAudioClip.Clip.length;
            }

            return lengthResult;
        }

        /// <summary>
        /// Returns the clip length in seconds, or 0. An unknown key logs an error, while a known
        /// key with a null clip still stops the current clip.
        /// </summary>
        public float Play(string key)
        {
            LocalizedAudioClip localizedAudioClip;

            float clipLength = 0.0f;

            if (_clips.TryGetValue(key, out localizedAudioClip))
            {
                Stop();

                string clipName = "NULL"; 
                if (localizedAudioClip.Clip != null)
                {
                    clipName = localizedAudioClip.Clip.name;
                }
                Debug.Log(string.Format("Playing LocalizedAudio with key {0} and clip name {1}", key, clipName));

                if (localizedAudioClip.Clip != null)
                {
                    AudioClip clip = localizedAudioClip.Clip;
                    _source.clip = clip;
                    localizedAudioClip.TimesPlayed += 1;
                    _clips[key] = localizedAudioClip;

                    clipLength = clip.length;

                    _source.Play();

                    StartCoroutine(SendAudioFinishedEvent(clip));

                    if (Started != null)
                    {
                        Started(this, new AudioClipEventArgs(clip));
                    }
                }
            }
            else
            {
                Debug.LogError("Could not find a LocalizedAudioClip with the key \"" + key + "\"");
            }

            return clipLength;
        }

        /// <summary>
        /// Waits the clip length in scaled time instead of watching the source, so Finished is
        /// still raised after Stop, a pause or a newer Play.
        /// </summary>
        IEnumerator SendAudioFinishedEvent(AudioClip clip)
        {
            yield return new WaitForSeconds(clip.length);
            if (Finished != null)
            {
                Finished(this, new AudioClipEventArgs(clip));
            }
        }

        /// <summary>
        /// Only stops the source; no event is raised and any pending Finished timer keeps running.
        /// </summary>
        public void Stop()
        {
            if (_source.isPlaying)
            {
                _source.Stop();
            }
        }

        /// <summary>
        /// Unloads every clip loaded in Awake and gathers each never-played key with its clip name
        /// into one error message.
        /// </summary>
        void OnDestroy()
        {
            string clipNotPlayedError = "LocalizedAudioPlayer never played the following clips:";
            bool shouldLogClipNotPlayedError = false;
            foreach (var localizedAudio in _clips)
            {
                Resources.UnloadAsset(localizedAudio.Value.Clip);

                if (localizedAudio.Value.TimesPlayed == 0)
                {
                    shouldLogClipNotPlayedError = true;
                    clipNotPlayedError += string.Format("\nKey: {0} Clip Name: {1}", localizedAudio.Key, localizedAudio.Value.Clip.name);
                }
            }

            if (shouldLogClipNotPlayedError)
            {
                Debug.LogError(clipNotPlayedError);
            }
        }

        /// <summary>
        /// Pause and UnPause touch only the source; the Finished timer isn't paused.
        /// </summary>
        public void Pause()
        {
            _source.Pause();
        }

        public void UnPause()
        {
            _source.UnPause();
        }
    }
}
