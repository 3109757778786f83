using System;

namespace Video.Player
{
    /// <summary>
    /// Provides methods to load and playback a previously recorded video. Loads a video using file name and decodes it with ffmpeg.
    /// </summary>
    public interface IVideoPlayer : IDisposable
    {
        /// <summary>
        /// Called after texture is updated with next decoded video frame.
        /// </summary>
        event EventHandler<TextureUpdatedEvent> OnTextureUpdated;

        /// <summary>
        /// Event is fired after video playback state changes, e.g. video was started or stopped.
        /// </summary>
        event EventHandler<PlayingStateChangedEvent> OnPlayingStateChanged;

        /// <summary>
        /// Initializes video player state with a file name.
        /// </summary>
        /// <param name="filename">Video file name.</param>
        void Make(string filename);

        /// <summary>
        /// Starts video playback.
        /// </summary>
        void Play();

        /// <summary>
        /// Stops video playback.
        /// </summary>
        void Stop();

        /// <summary>
        /// Determines if video is playing.
        /// </summary>
        /// <returns>True if video is playing, false otherwise.</returns>
        bool IsPlaying();

        /// <summary>
        /// Must be called by Unity Update loop.
        /// </summary>
        void Update();

        /// <summary>
        /// Returns duration of the video file.
        /// </summary>
        /// <returns>Duration of the video file in seconds.</returns>
        float GetDuration();

        /// <summary>
        /// Returns current playback position in video file.
        /// </summary>
        /// <returns>Current time of the video playback.</returns>
        float GetCurrentTime();

        /// <summary>
        /// Flushes previously decoded data fro video player. Must be called if loop is true.
        /// </summary>
        /// <param name="lastTexture">Texture to be flushed.</param>
        void SetLastTexture(NativeVideoTexture lastTexture);

        /// <summary>
        /// Determines if video will be looped after playback finishes.
        /// </summary>
        /// <param name="shouldLoop">Loop flag.</param>
        void SetLooping(bool shouldLoop);
    }
}
