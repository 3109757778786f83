/*
 * Scene singleton that exposes the audio updater API by forwarding calls to a
 * ForceBandAudioUpdaterAdapter built on the current connection adapter singleton. The inner
 * adapter is created on first use. Awake subscribes to the inner adapter's events, and each one is
 * re-raised with this behaviour as the sender, so other behaviours can subscribe to the singleton
 * without reaching the inner adapter. On destroy it detaches its handlers and calls Cleanup on the
 * inner adapter.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using System;
using UnityEngine;

namespace AudioUpdater
{
    public class ForceBandAudioUpdaterAdapterBehaviour : SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>, IAudioUpdaterAdapter, Utilities.ICleanable
    {
        public event EventHandler<Sytavan.AudioProgressUpdatedEventArgs> ProgressUpdated;
        public event EventHandler<Sytavan.AudioAdvancedProgressUpdatedEventArgs> AdvancedProgressUpdated;
        public event EventHandler<EventArgs> UpdateComplete;
        public event EventHandler<Sytavan.AudioUploadFailedEventArgs> UpdateFailed;
        public event EventHandler<Sytavan.AudioInfoReceivedEventArgs> AudioInfoReceived;

        /// <summary>
        /// This is looked up from the singleton on every access rather than stored, and it is read
        /// only when the inner adapter is first built.
        /// </summary>
        private IConnectionAdapter ConnectionAdapter { get { return SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance; } }

        private IAudioUpdaterAdapter _updaterAdapter;

        private IAudioUpdaterAdapter UpdaterAdapter
        {
            get
            {
                if (_updaterAdapter == null)
                {
                    // The first read of UpdaterAdapter, normally from Awake, builds the adapter.
                    // The adapter is therefore tied to whichever connection adapter instance
                    // exists at that moment.
                    _updaterAdapter = new ForceBandAudioUpdaterAdapter(ConnectionAdapter);
                }
                return _updaterAdapter;
            }
        }

        public AudioUpdateFilter CurrentAudioUpdateFilter { get { return UpdaterAdapter.CurrentAudioUpdateFilter; } }

        public override void Awake()
        {
            base.Awake();
            UpdaterAdapter.UpdateComplete += UpdaterAdapter_UpdateComplete;
            UpdaterAdapter.UpdateFailed += UpdaterAdapter_UpdateFailed;
            UpdaterAdapter.ProgressUpdated += UpdaterAdapter_ProgressUpdated;
            UpdaterAdapter.AdvancedProgressUpdated += UpdaterAdapter_AdvancedProgressUpdated;
            UpdaterAdapter.AudioInfoReceived += UpdaterAdapter_AudioInfoReceived;
        }

        /// <summary>
        /// Each forwarding handler checks for subscribers first, because raising a null event would
        /// throw, and passes this behaviour as the sender instead of the inner adapter.
        /// </summary>
        private void UpdaterAdapter_UpdateComplete(object sender, EventArgs e)
        {
            if (UpdateComplete != null)
            {
                UpdateComplete(this, e);
            }
        }

        private void UpdaterAdapter_UpdateFailed(object sender, Sytavan.AudioUploadFailedEventArgs e)
        {
            if (UpdateFailed != null)
            {
                UpdateFailed(this, e);
            }
        }

        private void UpdaterAdapter_ProgressUpdated(object sender, Sytavan.AudioProgressUpdatedEventArgs e)
        {
            if (ProgressUpdated != null)
            {
                ProgressUpdated(this, e);
            }
        }

        private void UpdaterAdapter_AdvancedProgressUpdated(object sender, Sytavan.AudioAdvancedProgressUpdatedEventArgs e)
        {
            if (AdvancedProgressUpdated != null)
            {
                AdvancedProgressUpdated(this, e);
            }
        }

        private void UpdaterAdapter_AudioInfoReceived(object sender, Sytavan.AudioInfoReceivedEventArgs e)
        {
            // The received lock state, language, revision and completion flag are logged with a
            // Unity rich-text colour tag before being forwarded.
            string logString = String.Format("<color=fuchsia>Received info with locked state: {0}, language: {1}, revision: {2}, complete state: {3}</color>",
                e.Locked,
                e.Language,
                e.Revision,
                e.Complete);

            Debug.Log("ForceBandAudioUpdaterAdapterBehaviour + " + logString);

            if (AudioInfoReceived != null)
            {
                AudioInfoReceived(this, e);
            }
        }

        public void UpdateAudio(string manifestRelativeStreamingPath, Sytavan.AudioLanguage language, int revision, bool complete)
        {
            UpdaterAdapter.UpdateAudio(manifestRelativeStreamingPath, language, revision, complete);
        }

        public void RequestAudioInfo()
        {
            AbstractConnectionAdapterBehaviour abstractConnectionAdapterBehaviour = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;

            // A request is sent only when the connection adapter reports a toy. Otherwise an error
            // is logged and this call produces no AudioInfoReceived event.
            if (abstractConnectionAdapterBehaviour.ForceBandToy != null)
            {
                Debug.Log("ForceBandAudioUpdaterAdapterBehaviour + Requesting audio info");
                UpdaterAdapter.RequestAudioInfo();
            }
            else
            {
                Debug.LogError("ForceBandAudioUpdaterAdapterBehaviour+RequestAudioInfo No Toy");
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Checking the field rather than the property avoids creating an inner adapter just to
            // tear it down when none was ever built.
            if (_updaterAdapter != null)
            {
                _updaterAdapter.UpdateComplete -= UpdaterAdapter_UpdateComplete;
                _updaterAdapter.UpdateFailed -= UpdaterAdapter_UpdateFailed;
                _updaterAdapter.ProgressUpdated -= UpdaterAdapter_ProgressUpdated;
                _updaterAdapter.AdvancedProgressUpdated -= UpdaterAdapter_AdvancedProgressUpdated;
                // Cleanup reads the property, which here returns the existing adapter because the
                // field was just checked as non-null.
                Cleanup();
            }
        }

        /// <summary>
        /// This can also be called directly through ICleanable, and unlike OnDestroy it builds the
        /// inner adapter if none exists yet.
        /// </summary>
        public void Cleanup()
        {
            UpdaterAdapter.Cleanup();
        }

        public void SetAudioUpdateFilter(AudioUpdateFilter filter)
        {
            UpdaterAdapter.SetAudioUpdateFilter(filter);
        }
    }
}
