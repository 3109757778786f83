using System.Collections;
using UnityEngine;

namespace Video.Player
{
	/// <summary>
	/// Provides a simple wrapper around VideoPlayerManager so that it can be used from interactors.
	/// </summary>
	public class VideoPlayerManagerBehaviour : SingletonBehaviour<VideoPlayerManagerBehaviour>, IVideoPlaybackManager, IVideoProgressReporter
	{
		#region Events

		/// <summary>
		/// Occurs when on texture updated with next video frame.
		/// </summary>
		public event System.EventHandler<TextureUpdatedEvent> OnTextureUpdated;

		/// <summary>
		/// Occurs when on video started or stopped playing.
		/// </summary>
		public event System.EventHandler<PlayingStateChangedEvent> OnPlayingStateChanged;

		/// <summary>
		/// Occurs when progress was changed.
		/// </summary>
		public event System.EventHandler<VideoProgressChangedEventArgs> ProgressChanged;

		/// <summary>
		/// Occurs when started.
		/// </summary>
		public event System.EventHandler<VideoProgressChangedEventArgs> Started;

		/// <summary>
		/// Occurs when ended.
		/// </summary>
		public event System.EventHandler<System.EventArgs> Ended;

		#endregion

		#region Private properties

		VideoPlayerManager _videoPlayerManager;

		Coroutine _playbackUpdate;

		#endregion

		#region Public methods

		#region Monobehaviour

		/// <summary>
		/// Awake this instance.
		/// </summary>
		public override void Awake() {
			base.Awake();

			// Every public method forwards to this manager, so none may be called before Awake has
			// run on this singleton.
			_videoPlayerManager = new VideoPlayerManager(GetVideoPlayerProvider());
			_videoPlayerManager.OnTextureUpdated += HandleTextureUpdated;
			_videoPlayerManager.OnPlayingStateChanged += HandlePlayingStateChanged;

			_videoPlayerManager.Started += VideoPlayerManager_Started;
			_videoPlayerManager.Ended += VideoPlayerManager_Ended;
			_videoPlayerManager.ProgressChanged += VideoPlayerManager_VideoProgressChanged;
		}

		void Start() {
			// Starts the end-of-frame update loop, which runs for as long as this behaviour is
			// active.
			StartCoroutine(PlaybackUpdate());
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public override void OnDestroy() {
			base.OnDestroy();

			if (_videoPlayerManager != null) {
				_videoPlayerManager.OnTextureUpdated -= HandleTextureUpdated;
				_videoPlayerManager.OnPlayingStateChanged -= HandlePlayingStateChanged;

				// Stop is forwarded only while playing, the same guard that Stop() below uses.
				if (_videoPlayerManager.IsPlaying()) {
					_videoPlayerManager.Stop();
				}

				// Destroy comes last, after the handlers are detached and playback is stopped.
				_videoPlayerManager.Destroy();
			}
		}

		#endregion


		/// <summary>
		/// Loads the video.
		/// </summary>
		/// <param name="filePath">File path.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		public void LoadVideo(string filePath, bool loop) {
			_videoPlayerManager.LoadVideo(filePath, loop);
		}

		/// <summary>
		/// Gets the name of the video file.
		/// </summary>
		/// <returns>The video file name.</returns>
		public string GetVideoFileName() {
			return _videoPlayerManager.GetVideoFileName();
		}

		/// <summary>
		/// Updates the video every frame.
		/// </summary>
		public void DoUpdate() {
			_videoPlayerManager.DoUpdate();
		}

		/// <summary>
		/// Determines whether this instance is video loaded.
		/// </summary>
		/// <returns><c>true</c> if this instance is video loaded; otherwise, <c>false</c>.</returns>
		public bool IsVideoLoaded() {
			return _videoPlayerManager.IsVideoLoaded();
		}

		/// <summary>
		/// Play this instance.
		/// </summary>
		public void Play() {
			_videoPlayerManager.Play();
		}

		/// <summary>
		/// Stop this instance.
		/// </summary>
		public void Stop() {
			// Stopping an idle player does nothing, so Stop can be called at any time.
			if (_videoPlayerManager.IsPlaying()) {
				_videoPlayerManager.Stop();
			}
		}

		void SendEndedEvent() {
			if (Ended != null) {
				Ended(this, System.EventArgs.Empty);
			}
		}


		/// <summary>
		/// Determines whether this instance is playing.
		/// </summary>
		/// <returns><c>true</c> if this instance is playing; otherwise, <c>false</c>.</returns>
		public bool IsPlaying() {
			return _videoPlayerManager.IsPlaying();
		}

		#endregion

		#region Private methods

		IEnumerator PlaybackUpdate() {
			while (true) {
				// Updating at end of frame lets the manager advance after the frame has rendered.
				// The null check skips any frame that has no manager.
				yield return new WaitForEndOfFrame();

				if (_videoPlayerManager != null)
				{
					_videoPlayerManager.DoUpdate();
				}
			}	
		}

		/// <summary>
		/// Raises the video player manager video progress changed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void VideoPlayerManager_VideoProgressChanged(object sender, VideoProgressChangedEventArgs e) {
			if (ProgressChanged != null) {
				ProgressChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the video player manager ended event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void VideoPlayerManager_Ended(object sender, System.EventArgs e) {
			if (Ended != null) {
				Ended(this, e);
			}
		}

		/// <summary>
		/// Raises the video player manager started event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void VideoPlayerManager_Started(object sender, VideoProgressChangedEventArgs e) {
			if (Started != null) {
				Started(this, e);
			}
		}

		/// <summary>
		/// Starts the playback update.
		/// </summary>
		void StartPlaybackUpdate() {
			_playbackUpdate = StartCoroutine(PlaybackUpdate());
		}

		/// <summary>
		/// Stops the playback update.
		/// </summary>
		void StopPlaybackUpdate() {
			// A null handle means StartPlaybackUpdate never ran, so there is nothing to stop.
			if (_playbackUpdate != null) {
				StopCoroutine(_playbackUpdate);
			}
		}

		/// <summary>
		/// Handles the on texture updated from video player manager
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void HandleTextureUpdated(object sender, TextureUpdatedEvent e) {
			// The texture is touched and forwarded only when someone listens. With no subscribers
			// the frame is ignored.
			if (OnTextureUpdated != null) {
				e.Texture.wrapMode = TextureWrapMode.Clamp;
				e.Texture.wrapMode = TextureWrapMode.Repeat;

				OnTextureUpdated(this, e);
			}
		}

		/// <summary>
		/// Handles the on playing state changed from video player manager
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void HandlePlayingStateChanged(object sender, PlayingStateChangedEvent e) {
			if (OnPlayingStateChanged != null) {
				OnPlayingStateChanged(this, e);
			}
		}

		/// <summary>
		/// This fixes the playback backend to NativeVideoPlayer. Changing the backend means
		/// changing this provider.
		/// </summary>
		static VideoPlayerManager.IVideoPlayerProvider GetVideoPlayerProvider() {
			return new VideoPlayerManager.VideoPlayerProvider<NativeVideoPlayer>();
		}

		#endregion

	}
}
