using System;

namespace Video.Player
{
    /// <summary>
    /// Provides methods to load and playback a previously recorded video. Loads a video using file name, and starts the playback.
    /// </summary>
    public interface IVideoPlaybackManager
    {
        /// <summary>
        /// Event is fired after video playback state changes, e.g. video was started or stopped.
        /// </summary>
        event EventHandler<PlayingStateChangedEvent> OnPlayingStateChanged;

        /// <summary>
        /// Event is called after process position changes during video playback.
        /// </summary>
        event EventHandler<VideoProgressChangedEventArgs> Started;

        /// <summary>
        /// Called after texture is updated with next decoded video frame.
        /// </summary>
        event EventHandler<TextureUpdatedEvent> OnTextureUpdated;

        /// <summary>
        /// Loads a video by name.
        /// </summary>
        /// <param name="filename">Zip video file name.</param>
        /// <param name="loop">Determines if video will be looped after playback finishes.</param>
        void LoadVideo(string filename, bool loop);

        /// <summary>
        /// Determines if video is loaded.
        /// </summary>
        /// <returns>True if video is loaded, false otherwise.</returns>
        bool IsVideoLoaded();

        /// <summary>
        /// Determines if video is playing.
        /// </summary>
        /// <returns>True if video is playing, false otherwise.</returns>
        bool IsPlaying();

        /// <summary>
        /// Returns a name of the loaded video. 
        /// </summary>
        /// <returns>Name of the video.</returns>
        string GetVideoFileName();

        /// <summary>
        /// Starts a playback of the loaded video.
        /// </summary>
        void Play();

        /// <summary>
        /// Stops video playback.
        /// </summary>
        void Stop();

        /// <summary>
        /// Must be called by Unity Update loop.
        /// </summary>
        void DoUpdate();
    }
}
