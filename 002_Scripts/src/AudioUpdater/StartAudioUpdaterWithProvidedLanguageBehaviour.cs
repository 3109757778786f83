/*
 * Starts an audio update on the device with language data supplied from outside, then retries
 * after failures. A failure reported by the audio updater singleton, or a stall where no progress
 * arrives within _progressNotReportedTimeout seconds, starts a new attempt after _retryInterval.
 * Once _maxAttempts retries have been used, AudioUpdateFailed is raised instead. AudioData must be
 * assigned before StartAudioUpdateWithDelay or any retry runs.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using System;
using System.Collections;
using UnityEngine;

namespace AudioUpdater
{
    public class StartAudioUpdaterWithProvidedLanguageBehaviour : MonoBehaviour
    {
        [SerializeField]
        private float _startDelay = 1.5f;

        [SerializeField]
        private float _retryInterval = 0.25f;

        [SerializeField]
        private float _progressNotReportedTimeout = 10f;

        [SerializeField]
        private int _maxAttempts = 16;

        /// <summary>
        /// Counts retries already started. It is only ever incremented, so the limit applies across
        /// the whole lifetime of this component.
        /// </summary>
        private int _numAttempts = 0;

        public event EventHandler<EventArgs> AudioUpdateFailed;

        private IAudioUpdaterAdapter _audioUpdaterAdapter;

        private IAudioUpdaterAdapter AudioUpdaterAdapter
        {
            get
            {
                if (_audioUpdaterAdapter == null)
                {
                    _audioUpdaterAdapter = SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance;
                }
                return _audioUpdaterAdapter;
            }
        }

        private ForceBandAudioLanguageData _audioData;

        public ForceBandAudioLanguageData AudioData { set { _audioData = value; } }

        /// <summary>
        /// This is null until the first progress report after a start or failure, and while it is
        /// null the stall check in Update does nothing.
        /// </summary>
        private DateTime? _timeOfLastProgressReported;

        private void Awake()
        {
            AudioUpdaterAdapter.UpdateFailed += AudioUpdaterAdapter_UpdateFailed;
            AudioUpdaterAdapter.AdvancedProgressUpdated += AudioUpdaterAdapter_AdvancedProgressUpdated;
        }

        IEnumerator CR_StartAudioUpdateWithOptionalDelay(float delay = 0f)
        {
            yield return new WaitForSeconds(delay);
            AudioUpdaterAdapter.UpdateAudio(_audioData.ManifestRelativePath, _audioData.AudioLanguage, _audioData.Revision, _audioData.Complete);
        }

        public void StartAudioUpdateWithDelay()
        {
            StartCoroutine(CR_StartAudioUpdateWithOptionalDelay(_startDelay));
        }

        private void AudioUpdaterAdapter_UpdateFailed(object sender, EventArgs e)
        {
            // Clearing the timestamp stops the stall check from firing again on every frame until
            // new progress arrives.
            _timeOfLastProgressReported = null;

            // The post-increment compares the old count. With _maxAttempts at 16, failures one to
            // sixteen each start a retry and leave the counter at 16, and the seventeenth failure
            // takes the else branch.
            if (_numAttempts++ < _maxAttempts)
            {
                Debug.Log(
                    String.Format("<color=lime>StartAudioUpdaterWithProvidedLanguageBehaviour.AudioUpdaterAdapter_UpdateFailed - Update failed - Restarting for attempt # {0}.</color>",
                    _numAttempts));
                
                StartCoroutine(CR_StartAudioUpdateWithOptionalDelay(_retryInterval));
            }
            else if (AudioUpdateFailed != null)
            {
                Debug.Log(String.Format("<color=lime>StartAudioUpdaterWithProvidedLanguageBehaviour.AudioUpdaterAdapter_UpdateFailed - Update failed - Max attempts ({0}) exceeded.</color>",
                    _maxAttempts));

                AudioUpdateFailed(this, new EventArgs());
            }
        }

        private void AudioUpdaterAdapter_AdvancedProgressUpdated(object sender, Sytavan.AudioAdvancedProgressUpdatedEventArgs e)
        {
            _timeOfLastProgressReported = DateTime.UtcNow;
        }

        private void Update()
        {
            if (_timeOfLastProgressReported.HasValue)
            {
                // The stall is measured with DateTime.UtcNow, so game time scale does not affect
                // it, unlike the scaled WaitForSeconds delays. With the default 10 seconds, a
                // frame 10 seconds after the last report counts as a stall.
                if ((DateTime.UtcNow - _timeOfLastProgressReported.Value).TotalSeconds >= _progressNotReportedTimeout)
                {
                    Debug.Log(
                        String.Format("<color=lime>StartAudioUpdaterWithProvidedLanguageBehaviour.AudioUpdaterAdapter_AdvancedProgressUpdated - No progress reported for {0} seconds - Considering the update failed.</color>",
                        _progressNotReportedTimeout));

                    // Passing null args works because the failure handler never reads them.
                    AudioUpdaterAdapter_UpdateFailed(this, null);
                }
            }
        }

        private void OnDestroy()
        {
            if (_audioUpdaterAdapter != null)
            {
                _audioUpdaterAdapter.UpdateFailed -= AudioUpdaterAdapter_UpdateFailed;
            }
        }
    }
}
