/*
 * Wraps one native texture object from the robot_video library. The constructor creates it from a
 * reference pointer, and Dispose frees it once and clears both the handle and the Unity-side
 * texture. Width, height and name are read from native code on every call. Texture stays null
 * until GenerateTextureWithBridge hands the native name to a NativeTextureBridge and stores the
 * container it returns.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace Video {
    public class NativeVideoTexture : IDisposable {
        private const string kImportModuleName = "robot_video";
        
        [DllImport(kImportModuleName, EntryPoint = "VideoTexture_Create")]
        private static extern IntPtr VideoTexture_Create(IntPtr pReference);
        [DllImport(kImportModuleName, EntryPoint = "VideoTexture_Free")]
        private static extern void VideoTexture_Free(IntPtr pTexture);
        [DllImport(kImportModuleName, EntryPoint = "VideoTexture_GetTarget")]
        private static extern IntPtr VideoTexture_GetTarget(IntPtr pTexture);
        [DllImport(kImportModuleName, EntryPoint = "VideoTexture_GetName")]
        private static extern IntPtr VideoTexture_GetName(IntPtr pTexture);
        [DllImport(kImportModuleName, EntryPoint = "VideoTexture_GetWidth")]
        private static extern uint VideoTexture_GetWidth(IntPtr pTexture);
        [DllImport(kImportModuleName, EntryPoint = "VideoTexture_GetHeight")]
        private static extern uint VideoTexture_GetHeight(IntPtr pTexture);

        /// <summary>
        /// Makes Dispose run the native free only once, whether it is reached from Dispose or from
        /// the finalizer.
        /// </summary>
        bool _disposed = false;
        IntPtr _nativeTexture = IntPtr.Zero;
        ITextureContainer _texture;

        /// <summary>
        /// pTextureReference is the pointer that a native texture-updated callback delivers; the
        /// handle created here is owned by this object until Dispose.
        /// </summary>
        public NativeVideoTexture(IntPtr pTextureReference) {
            _nativeTexture = VideoTexture_Create(pTextureReference);
        }

        ~NativeVideoTexture() {
            if (_disposed) {
                return;
            }
            Dispose();
        }

        public void FlagCameraTexture(bool isCameraTexture) {
        }

        /// <summary>
        /// The bridge maps the native texture name to a texture container; NativeVideoPlayer passes
        /// the same bridge for every frame.
        /// </summary>
        public void GenerateTextureWithBridge(NativeTextureBridge bridge) {
            _texture = bridge.GetTextureForNativeTexture(VideoTexture_GetName(_nativeTexture));
        }

        public ITextureContainer Texture {
            get {
                return _texture;
            }
        }

        /// <summary>
        /// NativeVideoPlayer reads this, with GetHeight, only from the first frame, to size the
        /// bridge it then reuses.
        /// </summary>
        public uint GetWidth() {
            return VideoTexture_GetWidth(_nativeTexture);
        }

        public uint GetHeight() {
            return VideoTexture_GetHeight(_nativeTexture);
        }

        /// <summary>
        /// Later calls return at once, so NativeVideoPlayer.SetLastTexture and the finalizer can
        /// both reach this without freeing twice.
        /// </summary>
        public void Dispose() {
            if (_disposed) {
                return;
            }
            VideoTexture_Free(_nativeTexture);
            _nativeTexture = IntPtr.Zero;
            _texture = null;
            _disposed = true;
        }

        private static IntPtr CameraTexture_Create(IntPtr pTexture) {
            Debug.Log(string.Format("CameraTexture_Create({0})", pTexture));

            return IntPtr.Zero;
        }

        private static IntPtr CameraTexture_GetName(IntPtr pTexture) {
            Debug.Log(string.Format("CameraTexture_Create({0})", pTexture));
            return IntPtr.Zero;
        }

        private static void CameraTexture_Free(IntPtr pTexture) {
            Debug.Log(string.Format("CameraTexture_Create({0})", pTexture));
        }

        private static uint CameraTexture_GetWidth(IntPtr pTexture) {
            Debug.Log(string.Format("CameraTexture_Create({0})", pTexture));
            return 0;
        }

        private static uint CameraTexture_GetHeight(IntPtr pTexture) {
            Debug.Log(string.Format("CameraTexture_Create({0})", pTexture));
            return 0;
        }
    }
}
