/*
 * Contract for an audio updater that can be cleaned up. Callers choose a filter, then start
 * UpdateAudio or RequestAudioInfo. These methods return nothing, so completion, failure, simple
 * and advanced progress, and received audio info all come back through the events.
 */
using System;
using Sytavan;
using Utilities;

namespace AudioUpdater
{
    public interface IAudioUpdaterAdapter : ICleanable
    {
        event EventHandler<EventArgs> UpdateComplete;
        event EventHandler<AudioUploadFailedEventArgs> UpdateFailed;
        event EventHandler<AudioProgressUpdatedEventArgs> ProgressUpdated;
        event EventHandler<AudioAdvancedProgressUpdatedEventArgs> AdvancedProgressUpdated;
        event EventHandler<AudioInfoReceivedEventArgs> AudioInfoReceived;

        AudioUpdateFilter CurrentAudioUpdateFilter { get; }

        void UpdateAudio(string manifestRelativeStreamingPath, AudioLanguage language, int revision, bool complete);
        void RequestAudioInfo();
        void SetAudioUpdateFilter(AudioUpdateFilter filter);
    }
}
