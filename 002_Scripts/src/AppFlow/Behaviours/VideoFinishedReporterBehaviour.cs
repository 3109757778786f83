/*
 * Turns the video player manager's Ended event into a monitor report, so anything watching this
 * AbstractMonitorBehaviour can react when playback finishes. The reporter is fetched from the
 * singleton in Start.
 */
using ModulePresentationV2;
using System;
using Video.Player;

namespace AppFlow.Behaviours
{
    public class VideoFinishedReporterBehaviour : AbstractMonitorBehaviour
    {
        private IVideoProgressReporter _videoProgressReporter;

        private IVideoProgressReporter VideoProgressReporter
        {
            get
            {
                if (_videoProgressReporter == null)
                {
                    _videoProgressReporter = SingletonBehaviour<VideoPlayerManagerBehaviour>.Instance;
                }
                return _videoProgressReporter;
            }
        }

        private void Start()
        {
            VideoProgressReporter.Ended += VideoProgressReporter_Ended;
        }

        private void VideoProgressReporter_Ended(object sender, EventArgs e)
        {
            OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            // Checks the cached field rather than the property, so destroying an object whose
            // Start never ran does not look up the singleton.
            if (_videoProgressReporter != null)
            {
                _videoProgressReporter.Ended -= VideoProgressReporter_Ended;
            }
        }
    }
}
