/*
 * Wraps the Sytavan AudioManager to upload audio manifests to a connected band and to query its
 * audio info, re-raising the manager's events as adapter events. The toy reference is taken at
 * construction if already connected and refreshed on each later Connected state change. Each
 * UpdateAudio or RequestAudioInfo call disposes the previous AudioManager and creates a new one.
 * The filter enum picks a filter string by index and starts as Required. Cleanup detaches from the
 * connection adapter and from the current manager.
 */
using System;
using Scripts.Connection;
using UnityEngine;
using Utilities;
using Sytavan;

namespace AudioUpdater
{
    /// <summary>
    /// Concrete implementation of <see cref="IAudioUpdaterAdapter"/> that
    /// wraps the Sytavan.AudioManager class - used for managing audio updates
    /// to the Force Band.
    /// </summary>
    public class ForceBandAudioUpdaterAdapter : IAudioUpdaterAdapter, ICleanable
    {
        /// <summary>
        /// Folder added after the platform base path and before the manifest's relative path.
        /// </summary>
        private const string kDataPathAppend = "ForceBandAudio/";

        private IConnectionAdapter _connectionAdapter;
        private ForceBandToy _forceBand;
        private AudioManager _audioManager;

        private AudioUpdateFilter _audioUpdateFilter;
        /// <summary>
        /// Indexed by the integer value of AudioUpdateFilter, so the string chosen for a filter
        /// depends on that enum's numeric values.
        /// </summary>
        private string[] _audioUpdateFilterStrings = new[]{"Spoken", "Required", "Spoken and Required", "Rev10", "Japanese VO Fix"};

        public ForceBandAudioUpdaterAdapter(IConnectionAdapter connectionAdapter)
        {
            _connectionAdapter = connectionAdapter;
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;

            // If the band is not yet connected, _forceBand stays null until ConnectionStateChanged
            // reports Connected, and UpdateAudio throws until then.
            if (_connectionAdapter.ConnectionState == ConnectionState.Connected)
            {
                _forceBand = _connectionAdapter.ForceBandToy;
            }

            _audioUpdateFilter = AudioUpdateFilter.Required;
        }

        public event EventHandler<EventArgs> UpdateComplete;
        public event EventHandler<AudioUploadFailedEventArgs> UpdateFailed;
        public event EventHandler<AudioProgressUpdatedEventArgs> ProgressUpdated;
        public event EventHandler<AudioAdvancedProgressUpdatedEventArgs> AdvancedProgressUpdated;
        public event EventHandler<AudioInfoReceivedEventArgs> AudioInfoReceived;

        public AudioUpdateFilter CurrentAudioUpdateFilter{ get{ return _audioUpdateFilter; } }

        private string GetAudioUpdateFilterStringFromEnum(AudioUpdateFilter filter)
        {
            string returnString = string.Empty;

            // A value past the table, such as 5 with five strings, returns an empty string, which
            // UpdateAudio treats as a failure.
            if (((int)filter) < _audioUpdateFilterStrings.Length)
            {
                returnString = _audioUpdateFilterStrings[(int)filter];
            }

            return returnString;
        }

        /// <summary>
        /// Updates the audio.
        /// </summary>
        /// <param name='manifestRelativeStreamingPath'> – The streaming assets path (StreamingAssets/) of a streaming assets relative path, e.g. "ForceBandVoiceOver/English_Manifest.txt"</param>
        public void UpdateAudio(string manifestRelativeStreamingPath, AudioLanguage language, int revision, bool complete)
        {
            if (_forceBand == null)
            {
                throw new NoToyConnectedException("Force band must be connected in order to update audio.");
            }

            // Detaches this adapter's completion, failure and progress handlers from the old
            // manager before it is disposed and replaced.
            UnregisterAudioEvents();

            if (_audioManager != null)
            {
                _audioManager.Dispose();
            }

            // A new manager for each update, bound to the toy taken at the latest connection.
            _audioManager = new AudioManager(_forceBand);
            _audioManager.AudioUploadComplete += AudioManager_AudioUploadComplete;
            _audioManager.AudioUploadFailed += AudioManager_AudioUploadFailed;
            _audioManager.AudioProgressUpdated += AudioManager_AudioProgressUpdated;
            _audioManager.AudioAdvancedProgressUpdated += AudioManager_AudioAdvancedProgressUpdated;

            var path = GetFullPathFromPartial(manifestRelativeStreamingPath);

            var filterString = GetAudioUpdateFilterStringFromEnum(_audioUpdateFilter);

            if (!string.IsNullOrEmpty(filterString))
            {
                Debug.Log(string.Format("<color=fuchsia>ForceBandAudioUpdaterAdapter.UpdateAudio - Initiating an audio update with filter string = {0}, language = {1}, revision = {2}, and complete flag = {3}, and manifest = {4}</color>", filterString, language, revision, complete, path));
                // Language, revision and the complete flag go to the manager with the filter
                // string. Results come back through the handlers attached above.
                _audioManager.uploadManifest(path, filterString, language, (int)revision, complete);
            }
            else
            {
                Debug.LogError(string.Format("ForceBandAudioUpdaterAdapter.UpdateAudio - filter enum {0} did not resolve to a filter string - failing the audio update with error code -1 before it starts.", _audioUpdateFilter));
                // Reports failure at once with code -1, before any upload starts. This raise has
                // no null check, so it needs an UpdateFailed subscriber.
                UpdateFailed(this, new AudioUploadFailedEventArgs(-1));
            }
        }

        public void RequestAudioInfo()
        {
            // Does nothing when no band is connected, whereas UpdateAudio throws.
            if (_forceBand != null)
            {
                UnregisterAudioEvents();
                if (_audioManager != null)
                {
                    // AudioInfoReceived is not covered by UnregisterAudioEvents, so it is removed
                    // here before disposal.
                    _audioManager.AudioInfoReceived -= AudioManager_AudioInfoReceived;
                    _audioManager.Dispose();
                }

                _audioManager = new AudioManager(_forceBand);
                _audioManager.AudioInfoReceived += AudioManager_AudioInfoReceived;
                // The failure handler is attached so a failed info request is reported through
                // UpdateFailed.
                _audioManager.AudioUploadFailed += AudioManager_AudioUploadFailed;
                _audioManager.getInfo();
            }
        }

        private string GetFullPathFromPartial(string partialPath)
        {
            var streamingPath = string.Empty;

            // because android is weird 
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android the manifest is read under the temporary cache path instead of
                // streaming assets.
                streamingPath = System.IO.Path.Combine(TemporaryCachePathUtility.TemporaryCachePath, kDataPathAppend);
            }
            else
            {
                streamingPath = System.IO.Path.Combine(Application.streamingAssetsPath, kDataPathAppend);
            }

            // "ForceBandVoiceOver/English_Manifest.txt" becomes
            // <base>/ForceBandAudio/ForceBandVoiceOver/English_Manifest.txt.
            return System.IO.Path.Combine(streamingPath, partialPath);
        }

        /// <summary>
        /// Audio Manager Event Handlers
        /// </summary>

        private void AudioManager_AudioUploadComplete(object sender, EventArgs e)
        {
            // Handlers are detached before listeners are told, so this manager's completion,
            // failure and basic progress events stop reaching the adapter.
            UnregisterAudioEvents();
        
            if (UpdateComplete != null)
            {
                UpdateComplete(this, e);
            }
        }

        private void AudioManager_AudioUploadFailed(object sender, AudioUploadFailedEventArgs e)
        {
            Debug.Log("ForceBandAudioUpdaterAdapter + Audio upload failed with: " + e.Error);
            UnregisterAudioEvents();

            if (UpdateFailed != null)
            {
                UpdateFailed(this, e);
            }
        }

        private void AudioManager_AudioProgressUpdated(object sender, AudioProgressUpdatedEventArgs e)
        {
            Debug.Log("ForceBandAudioUpdaterAdapter + Audio progress updated: " + e.Progress);
        
            if (ProgressUpdated != null)
            {
                ProgressUpdated(this, e);
            }
        }

        private void AudioManager_AudioAdvancedProgressUpdated(object sender, AudioAdvancedProgressUpdatedEventArgs e)
        {
            Debug.Log(string.Format("<color=fuchsia>ForceBandAudioUpdaterAdapter.AudioManager_AudioAdvancedProgressUpdated - Progress = {0}, Total File Count = {1}, Current File # = {2}, File Progress = {3}</color>", 
                e.Progress, e.TotalFiles, e.CurrentFile, e.CurrentProgress));
        
            if (AdvancedProgressUpdated != null)
            {
                AdvancedProgressUpdated(this, e);
            }
        }

        private void AudioManager_AudioInfoReceived(object sender, AudioInfoReceivedEventArgs e)
        {
            // Receiving info also detaches the upload handlers. The info handler stays attached
            // until the next request or Cleanup.
            UnregisterAudioEvents();
        
            if (AudioInfoReceived != null)
            {
                AudioInfoReceived(this, e);
            }
        }

        private void UnregisterAudioEvents()
        {
            if (_audioManager != null)
            {
                // Covers completion, failure and basic progress only. RequestAudioInfo and Cleanup
                // detach the info handler separately.
                _audioManager.AudioUploadComplete -= AudioManager_AudioUploadComplete;
                _audioManager.AudioUploadFailed -= AudioManager_AudioUploadFailed;
                _audioManager.AudioProgressUpdated -= AudioManager_AudioProgressUpdated;
            }
        }

        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            if (e.ConnectionState == ConnectionState.Connected)
            {
                // Each reconnection replaces the toy reference, and a disconnect leaves the
                // previous one in place.
                _forceBand = _connectionAdapter.ForceBandToy;
            }
        }

        public void Cleanup()
        {
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }

            UnregisterAudioEvents();

            if (_audioManager != null)
            {
                // Detached here because UnregisterAudioEvents leaves the info handler attached.
                _audioManager.AudioInfoReceived -= AudioManager_AudioInfoReceived;
            }
        }

        public void SetAudioUpdateFilter(AudioUpdateFilter filter)
        {
            // Applies from the next UpdateAudio call. An upload already running keeps its filter
            // string.
            _audioUpdateFilter = filter;
        }
    }

    /// <summary>
    /// Custom exception thrown when a connected toy is required for an operation but it's not present
    /// </summary>
    public class NoToyConnectedException : Exception
    {
        /// <summary>
        /// The prefix marks the exception type in the message text.
        /// </summary>
        private const string _prefix = "NoToyConnectedException + ";

        public NoToyConnectedException(string message) : base(_prefix + message)
        {}
    }
}
