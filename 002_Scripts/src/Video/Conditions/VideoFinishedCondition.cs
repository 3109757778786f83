/*
 * A condition that subscribes to the playback manager's playing-state event when constructed and
 * evaluates itself when playback stops; CleanupConditions removes that subscription.
 */
using Video.Player;

namespace Video.Conditions
{
    public class VideoFinishedCondition : ConditionsV2.AbstractActiveCondition
    {
        private IVideoPlaybackManager _videoPlaybackManager;

		public VideoFinishedCondition(IVideoPlaybackManager videoPlaybackManager, int resolutionCode = 0)
            : base(resolutionCode)
        {
            // The manager must be non-null here, because the constructor subscribes to it
            // immediately.
            _videoPlaybackManager = videoPlaybackManager;

            _videoPlaybackManager.OnPlayingStateChanged += VideoPlaybackManager_OnPlayingStateChanged;
        }

        void VideoPlaybackManager_OnPlayingStateChanged(object sender, PlayingStateChangedEvent e)
        {
            // Only changes that report not playing trigger Evaluate; starting playback is ignored.
            if (!e.IsPlaying)
                Evaluate();
        }

        protected override void CleanupConditions()
        {
            if (_videoPlaybackManager != null)
                _videoPlaybackManager.OnPlayingStateChanged -= VideoPlaybackManager_OnPlayingStateChanged;
        }
    }
}
