/*
 * Owns at most one IVideoPlayer at a time, creates a new one from the provider on each LoadVideo,
 * and re-raises that player's texture and playing-state events as its own. Playing-state changes
 * also become progress events: a start raises Started with the duration, and a stop raises Ended.
 * Each DoUpdate while playing raises ProgressChanged with the duration and current time. DoUpdate
 * must be called regularly, because it is this class's only call to the player's Update. Play and
 * Stop throw NoVideoLoadedException when no player exists.
 */
using System;

namespace Video.Player {
    public class VideoPlayerManager : IVideoPlaybackManager,IVideoProgressReporter {

        public interface IVideoPlayerProvider {
            IVideoPlayer Makeplayer ();
        }

        /// <summary>
        /// The new() constraint lets each LoadVideo get a fresh player, for example through
        /// VideoPlayerProvider&lt;NativeVideoPlayer&gt;.
        /// </summary>
        public class VideoPlayerProvider<T> : IVideoPlayerProvider where T : IVideoPlayer, new() {
            public IVideoPlayer Makeplayer () {
                return new T();
            }
        }

        public class NoVideoLoadedException : Exception {
            const string kErrorPrefix = "No Video Loaded: ";

            public NoVideoLoadedException (string message) : base(kErrorPrefix + message) { }
        }

        private const string kFailedToPlayString = "Failed to Play()";
        private const string kFailedToStopString = "Failed to Stop()";
        VideoPlayerManager.IVideoPlayerProvider _videoPlayerProvider;

        public event EventHandler<TextureUpdatedEvent> OnTextureUpdated;
        public event EventHandler<PlayingStateChangedEvent> OnPlayingStateChanged;

        public event EventHandler<VideoProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<VideoProgressChangedEventArgs> Started;
        public event EventHandler<EventArgs> Ended;

        string _currentFile;
        IVideoPlayer _currentPlayer;

        public VideoPlayerManager (VideoPlayerManager.IVideoPlayerProvider videoPlayerProvider) {
            _videoPlayerProvider = videoPlayerProvider;
        }
        
        /// <summary>
        /// Before a playing player is replaced, listeners get a not-playing event here, because the
        /// old player's handlers are removed before it is disposed; only OnPlayingStateChanged is
        /// raised, not Ended.
        /// </summary>
        public void LoadVideo (string filename, bool shouldLoop) {
            if (_currentPlayer != null) {
                if (OnPlayingStateChanged != null && _currentPlayer.IsPlaying()) {
                    OnPlayingStateChanged(this, new PlayingStateChangedEvent(false));
                }
                _currentPlayer.OnTextureUpdated -= HandleTextureUpdated;
                _currentPlayer.OnPlayingStateChanged -= HandlePlayingStateChanged;
                _currentPlayer.Dispose();
            }
            _currentPlayer = _videoPlayerProvider.Makeplayer();
            _currentPlayer.OnTextureUpdated += HandleTextureUpdated;
            _currentPlayer.OnPlayingStateChanged += HandlePlayingStateChanged;
            // Handlers are attached before Make, so any event the player raises from then on is
            // forwarded.
            _currentPlayer.Make(filename);
            // SetLooping must come after Make, because NativeVideoPlayer ignores it while no
            // native player exists.
            _currentPlayer.SetLooping(shouldLoop);
            _currentFile = filename;
        }

        public void Destroy () {
            if (_currentPlayer != null) {
                _currentPlayer.OnTextureUpdated -= HandleTextureUpdated;
                _currentPlayer.OnPlayingStateChanged -= HandlePlayingStateChanged;
                _currentPlayer.SetLooping(false);
                _currentPlayer.Dispose();
            }
        }

        /// <summary>
        /// True once a non-empty file name has been loaded; Stop and Destroy do not clear
        /// _currentFile, so this does not show whether a player exists.
        /// </summary>
        public bool IsVideoLoaded () {
            return !string.IsNullOrEmpty(_currentFile);
        }

        public string GetVideoFileName () {
            return _currentFile;
        }

        public void Play () {
            if (_currentPlayer != null) {
                _currentPlayer.Play();
            } else {
                throw new NoVideoLoadedException(kFailedToPlayString);
            }
        }

        /// <summary>
        /// The player is disposed and dropped, so a later Play throws until LoadVideo runs again.
        /// </summary>
        public void Stop () {
            if (_currentPlayer != null) {
                _currentPlayer.Stop();
                _currentPlayer.Dispose();
                _currentPlayer = null;
            } else {
                throw new NoVideoLoadedException(kFailedToStopString);
            }
        }

        public bool IsPlaying () {
            return _currentPlayer != null && _currentPlayer.IsPlaying();
        }

        /// <summary>
        /// Progress is sent only while playing; for example, a player at 3.5 of 10.0 produces
        /// ProgressChanged with Duration 10.0 and CurrentTimestamp 3.5.
        /// </summary>
        public void DoUpdate () {
            if (_currentPlayer != null) {
                _currentPlayer.Update();
                if (_currentPlayer.IsPlaying()) {
                    SendProgressUpdate();
                }
            }
        }

        #region IVideoProgressReporter implementation

        private void SendProgressUpdate() {
            if (ProgressChanged != null) {
                ProgressChanged(this, new VideoProgressChangedEventArgs() { Duration = GetDuration(), CurrentTimestamp = GetCurrentTime() });
            }
        }

        private float GetDuration() {
            if (_currentPlayer != null) {
                return _currentPlayer.GetDuration();
            }
            return 0;
        }

        private float GetCurrentTime() {
            if (_currentPlayer != null) {
                return _currentPlayer.GetCurrentTime();
            }
            return 0;
        }

        #endregion

        void HandleTextureUpdated (object sender, TextureUpdatedEvent e) {
            if (OnTextureUpdated != null) {
                OnTextureUpdated(this, e);
            }
        }

        /// <summary>
        /// Started or Ended is raised before OnPlayingStateChanged is forwarded.
        /// </summary>
        void HandlePlayingStateChanged (object sender, PlayingStateChangedEvent e) {
            NotifyVideoProgressReportListeners(e.IsPlaying);
            if (OnPlayingStateChanged != null) {
                OnPlayingStateChanged(this, e);
            }
        }

        private void NotifyVideoProgressReportListeners(bool isPlaying) {
            if (isPlaying) {
                SendStartedEvent();
            }
            else {
                SendEndedEvent();
            }
        }

        private void SendEndedEvent() {
            if (Ended != null) {
                Ended.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Started always carries the current duration and a timestamp of 0, whatever the actual
        /// position.
        /// </summary>
        private void SendStartedEvent() {
            if (Started != null) {
                Started.Invoke(this, new VideoProgressChangedEventArgs()
                {
                    Duration = GetDuration(),
                    CurrentTimestamp = 0
                });
            }
        }

    }
}
