/*
 * Drives a video player in the robot_video native library and turns its callbacks into C# events.
 * Make creates the native player for a file and registers two static callbacks, passing this
 * instance's GCHandle pointer as user data, and the callbacks find the instance again through the
 * static Instances map. Each texture callback wraps the frame in a NativeVideoTexture, converts it
 * through a shared NativeTextureBridge, raises OnTextureUpdated and keeps the frame as the last
 * texture. Play, Stop, IsPlaying, GetDuration, GetCurrentTime, Update and SetLooping check the
 * player pointer first and do nothing, or return false or 0, when it is zero.
 */
using AOT;

using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using UnityEngine;
using Utilities;

namespace Video.Player {
    public class NativeVideoPlayer : IDisposable, IVideoPlayer {

        /// <summary>
        /// Native signature for playing-state changes; pUserData brings back the _thisPtr that was
        /// passed at registration.
        /// </summary>
        private delegate void PlayingStateChangedCallback (IntPtr pVideoPlayer, bool isPlaying, IntPtr pUserData);

        public delegate void TextureUpdatedCallback (IntPtr pVideoPlayer, IntPtr pTexture, IntPtr pUserData);

        private const string kImportModuleName = "robot_video";

        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_Make")]
        private static extern IntPtr VideoPlayer_Make (string fileName);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_Free")]
        private static extern void VideoPlayer_Free (IntPtr pVideoPlayer);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_Play")]
        private static extern void VideoPlayer_Play (IntPtr pVideoPlayer);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_Stop")]
        private static extern void VideoPlayer_Stop (IntPtr pVideoPlayer);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_AddTextureUpdatedCallback")]
        private static extern void VideoPlayer_AddTextureUpdatedCallback (IntPtr pVideoPlayer, TextureUpdatedCallback cb, IntPtr pUserData);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_RemoveTextureUpdatedCallback")]
        private static extern void VideoPlayer_RemoveTextureUpdatedCallback (IntPtr pVideoPlayer, TextureUpdatedCallback cb, IntPtr pUserData);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_Update")]
        private static extern void VideoPlayer_Update (IntPtr pVideoPlayer);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_GetDuration")]
        private static extern float VideoPlayer_GetDuration (IntPtr _pVideoPlayer);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_GetCurrentTime")]
        private static extern float VideoPlayer_GetCurrentTime (IntPtr _pVideoPlayer);
        /// <summary>
        /// The return value is marshalled as a one-byte bool instead of the default four-byte Win32
        /// BOOL.
        /// </summary>
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_IsPlaying")]
        [return: MarshalAs (UnmanagedType.I1)]
        private static extern bool VideoPlayer_IsPlaying (IntPtr pVideoPlayer);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_AddPlayingStateChangedCallback")]
        private static extern void VideoPlayer_AddPlayingStateChangedCallback (IntPtr pVideoPlayer, PlayingStateChangedCallback cb, IntPtr pUserData);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_RemovePlayingStateChangedCallback")]
        private static extern void VideoPlayer_RemovePlayingStateChangedCallback (IntPtr pVideoPlayer, PlayingStateChangedCallback cb, IntPtr pUserData);
        [DllImport (kImportModuleName, EntryPoint = "VideoPlayer_SetLooping")]
        private static extern void VideoPlayer_SetLooping (IntPtr pVideoPlayer, bool looping);


        /// <summary>
        /// Maps each instance's GCHandle pointer to that instance so the static callbacks can
        /// resolve pUserData; the constructor adds each entry.
        /// </summary>
        private static Dictionary<IntPtr, object> Instances = new Dictionary<IntPtr, object>();
        IntPtr _pVideoPlayer;
        /// <summary>
        /// A normal, unpinned handle to this object; its IntPtr form gives a stable key that native
        /// code hands back in callbacks.
        /// </summary>
        GCHandle _thisHandle;
        IntPtr _thisPtr;

        /// <summary>
        /// Created from the first frame's width and height, then reused unchanged for every later
        /// frame.
        /// </summary>
        NativeTextureBridge _nativeTextureBridge;
        private ITextureProvider _textureProvider;
        /// <summary>
        /// Holds the most recent frame wrapper; SetLastTexture disposes the previous one, so only
        /// one native texture object is kept alive at a time.
        /// </summary>
        NativeVideoTexture _lastTexture;

        // For some reason, without these fields the thunks must get GCed. Keep them around!
        static TextureUpdatedCallback _textureUpdatedCallback;
        static PlayingStateChangedCallback _playingStateChangedCallback;

        public event EventHandler<TextureUpdatedEvent> OnTextureUpdated;
        public event EventHandler<PlayingStateChangedEvent> OnPlayingStateChanged;

        /// <summary>
        /// The static callback fields are reassigned on each construction; both point at static
        /// methods, so all instances share the same delegates.
        /// </summary>
        public NativeVideoPlayer () {
            _playingStateChangedCallback = HandlePlayingStateChanged;
            _textureUpdatedCallback = HandleTextureUpdated;

            _pVideoPlayer = IntPtr.Zero;
            _thisHandle = GCHandle.Alloc(this);
            _thisPtr = GCHandle.ToIntPtr(_thisHandle);
            Instances.Add(_thisPtr, this);
            _nativeTextureBridge = null;
            _textureProvider = new NativeTextureProvider();
        }

        /// <summary>
        /// Marked for AOT platforms, which need reverse P/Invoke targets to be static methods
        /// carrying this attribute.
        /// </summary>
        [MonoPInvokeCallback(typeof(TextureUpdatedCallback))]
        static void HandleTextureUpdated (IntPtr pVideoPlayer, IntPtr pTexture, IntPtr pUserData) {
            object obj;
            Instances.TryGetValue(pUserData, out obj);
            NativeVideoPlayer myInstance = obj as NativeVideoPlayer;
            if (myInstance != null) {
                // Each callback creates a new native texture object from pTexture; it is released
                // when the next frame, or Free, replaces it through SetLastTexture.
                NativeVideoTexture nativeTexture = new NativeVideoTexture(pTexture);

                if (myInstance._nativeTextureBridge == null) {
                    myInstance._nativeTextureBridge = new NativeTextureBridge(
                        myInstance._textureProvider,
                        (int)nativeTexture.GetWidth(), (int)nativeTexture.GetHeight(),
                        TextureFormat.ARGB32, false, true);
                }
                nativeTexture.GenerateTextureWithBridge(myInstance._nativeTextureBridge);

                ITextureContainer texture = nativeTexture.Texture;
                NativeTextureProvider.NativeTextureContainer container = texture as NativeTextureProvider.NativeTextureContainer;
                if (container != null) {
                    myInstance.OnTextureUpdated(myInstance, new TextureUpdatedEvent(container.Texture));
                }

                // The frame is stored after the event is raised, and storing it disposes the
                // wrapper from the previous callback.
                myInstance.SetLastTexture(nativeTexture);
            } else {
                UnityEngine.Debug.LogError("NativeVideoPlayer::HandleTextureUpdated: " + pUserData + " became " + myInstance);
            }

        }

        [MonoPInvokeCallback(typeof(PlayingStateChangedCallback))]
        static void HandlePlayingStateChanged (IntPtr pVideoPlayer, bool isPlaying, IntPtr pUserData) {
            // The key is missing after Dispose has removed it; that is logged as an error below.
            object obj;
            Instances.TryGetValue(pUserData, out obj);
            NativeVideoPlayer myInstance = obj as NativeVideoPlayer;
            if (myInstance != null) {
                myInstance.OnPlayingStateChanged(myInstance, new PlayingStateChangedEvent(isPlaying));
            } else {
                UnityEngine.Debug.LogError("NativeVideoPlayer;:HandlePlayingStateChanged: " + pUserData + " became " + myInstance);
            }
        }

        /// <summary>
        /// Disposes the bridge, then frees the native player through Free, which also releases the
        /// last frame wrapper.
        /// </summary>
        public void Dispose () {
            if (_nativeTextureBridge != null) {
                _nativeTextureBridge.Dispose();
                Instances.Remove(_thisPtr);
                _nativeTextureBridge = null;
            }
            if (_pVideoPlayer != IntPtr.Zero) {
                Free();
                _pVideoPlayer = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Both callbacks are registered through the static delegate fields, which keep them alive.
        /// </summary>
        public void Make (string filename) {
            // Both registrations pass _thisPtr, which the static handlers use to find this
            // instance in Instances.
            _pVideoPlayer = VideoPlayer_Make(filename);
            VideoPlayer_AddPlayingStateChangedCallback(_pVideoPlayer, _playingStateChangedCallback, _thisPtr);
            VideoPlayer_AddTextureUpdatedCallback(_pVideoPlayer, _textureUpdatedCallback, _thisPtr);
        }

        public void Free () {
            if (_pVideoPlayer != IntPtr.Zero) {
                // The field is cleared before the native free, so methods that check the pointer
                // treat the player as gone before the native object is released.
                IntPtr pVideoPlayer = _pVideoPlayer;
                _pVideoPlayer = IntPtr.Zero;
                VideoPlayer_Free(pVideoPlayer);

                // Disposes the last frame wrapper once the player is gone.
                SetLastTexture(null);
            }
        }

        public void Play () {
            if (_pVideoPlayer != IntPtr.Zero) {
                VideoPlayer_Play(_pVideoPlayer);
            }
        }

        public void Stop () {
            if (_pVideoPlayer != IntPtr.Zero) {
                VideoPlayer_Stop(_pVideoPlayer);
            }
        }

        /// <summary>
        /// Returns false when no native player exists, for example after Free.
        /// </summary>
        public bool IsPlaying () {
            if (_pVideoPlayer != IntPtr.Zero) {
                return VideoPlayer_IsPlaying(_pVideoPlayer);
            }
            return false;
        }

        public float GetDuration () {
            if (_pVideoPlayer != IntPtr.Zero) {
                return VideoPlayer_GetDuration(_pVideoPlayer);
            }
            return 0.0f;
        }

        public float GetCurrentTime () {
            if (_pVideoPlayer != IntPtr.Zero) {
                return VideoPlayer_GetCurrentTime(_pVideoPlayer);
            }
            return 0.0f;
        }

        public void Update () {
            // GL.InvalidateState tells Unity that its cached graphics state may be stale; it is
            // called once before and once after the native update runs.
            GL.InvalidateState();
            if (_pVideoPlayer != IntPtr.Zero) {
                VideoPlayer_Update(_pVideoPlayer);
                GL.InvalidateState();
            }
        }

        /// <summary>
        /// Passing null disposes and clears the held wrapper, as Free does.
        /// </summary>
        public void SetLastTexture (NativeVideoTexture lastTexture) {
            if (_lastTexture != null) {
                _lastTexture.Dispose();
                _lastTexture = null;
            }

            _lastTexture = lastTexture;
        }

        /// <summary>
        /// Has no effect until Make has created a native player.
        /// </summary>
        public void SetLooping (bool shouldLoop) {
            if (_pVideoPlayer != IntPtr.Zero) {
                VideoPlayer_SetLooping(_pVideoPlayer, shouldLoop);
            }
        }
    }
}
