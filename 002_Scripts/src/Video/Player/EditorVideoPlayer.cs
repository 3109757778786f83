/*
 * Implements IVideoPlayer without decoding anything. Make and Update do nothing, Play and Stop
 * only set a playing flag and raise OnPlayingStateChanged with the new state, and duration and
 * current time are always 0. Because it never receives frames, OnTextureUpdated fires only when
 * SetLastTexture is given a NativeVideoTexture whose Texture is a
 * NativeTextureProvider.NativeTextureContainer.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Text;

namespace Video.Player {
    /// <summary>
    /// This Object is NOT supposed to do any actual video playback.
    /// </summary>
    class EditorVideoPlayer : IDisposable, IVideoPlayer {


        public event EventHandler<TextureUpdatedEvent> OnTextureUpdated;

        public event EventHandler<PlayingStateChangedEvent> OnPlayingStateChanged;

        bool _isPlaying;

        public EditorVideoPlayer () { }



        public void Make (string filename) {
        }

        /// <summary>
        /// The event is raised even when already playing, so VideoPlayerManager raises Started
        /// again on every call.
        /// </summary>
        public void Play () {
            _isPlaying = true;
            if (OnPlayingStateChanged != null) {
                OnPlayingStateChanged(this, new PlayingStateChangedEvent(true));
            }
        }

        public void Stop () {
            _isPlaying = false;
            if (OnPlayingStateChanged != null) {
                OnPlayingStateChanged(this, new PlayingStateChangedEvent(false));
            }
        }

        public void Dispose () {
            
        }

        /// <summary>
        /// Reflects only Play and Stop calls, so VideoPlayerManager.DoUpdate sends progress, with
        /// zero duration and time, while the flag is set.
        /// </summary>
        public bool IsPlaying () {
            return _isPlaying;
        }

        public void Update () { }

        public float GetDuration () {
            return 0.0f;
        }

        public float GetCurrentTime () {
            return 0.0f;
        }

        public void SetLooping (bool shouldLoop) { }

        /// <summary>
        /// Any other container type, or a null Texture, raises nothing; lastTexture itself must not
        /// be null, since its Texture is read right away.
        /// </summary>
        public void SetLastTexture (NativeVideoTexture lastTexture) {
            NativeTextureProvider.NativeTextureContainer container = lastTexture.Texture as NativeTextureProvider.NativeTextureContainer;
            if (container != null) {
                if (OnTextureUpdated != null) {
                    OnTextureUpdated(this, new TextureUpdatedEvent(container.Texture));
                }
            }        
        }

        [Conditional("DEBUG_NATIVE_CALLS")]
        void LogCall (string functionName, params object[] arguments) {
            string argumentsString;

            if (arguments.Length > 0) {
                StringBuilder builder = new StringBuilder();
                builder.Append(arguments[0].ToString());
                for (int i = 1; i < arguments.Length; i++) {
                    builder.Append(",").Append(arguments[i].ToString());
                }
                argumentsString = builder.ToString();
            } else {
                argumentsString = string.Empty;
            }

            string message = string.Format("({0})->{1}({2});", this, functionName, argumentsString);

            UnityEngine.Debug.Log(message);
        }
    }
}
