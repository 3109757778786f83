using System;
using UnityEngine;

namespace Video
{
    public class NativeTextureProvider : ITextureProvider
    {
        /// <summary>
        /// Create a texture container with the given texture
        /// </summary>
        /// <param name="width">The width of the texture</param>
        /// <param name="height">The height of the texture</param>
        /// <param name="format">The format of the texture</param>
        /// <param name="mipmap">Whether we have a mipmap</param>
        /// <param name="linear">Whether we are in linear color space</param>
        /// <param name="textureId">The id of the texture</param>
        /// <returns>A new NativeTextureContainer</returns>
        public ITextureContainer CreateTexture(int width, int height, TextureFormat format, bool mipmap, bool linear,
            IntPtr textureId)
        {
            // Wraps an existing native texture rather than allocating pixels. textureId must be a
            // valid handle for the current graphics API.
            var texture = Texture2D.CreateExternalTexture(width, height, format, mipmap, linear, textureId);
            return new NativeTextureContainer(texture);
        }

        /// <summary>
        /// Wraps the texture
        /// </summary>
        public class NativeTextureContainer : IDisposable, ITextureContainer
        {
            private Texture2D _texture;

            /// <summary>
            /// Holds a reference to the texture passed in
            /// </summary>
            /// <param name="texture">The texture that we are wrapping</param>
            public NativeTextureContainer(Texture2D texture)
            {
                _texture = texture;
                GetNativeTexturePtr();
                // Clamp stops filtering from sampling the opposite edge at the borders of the
                // frame.
                _texture.wrapMode = TextureWrapMode.Clamp;
            }

            /// <summary>
            /// Null once disposed.
            /// </summary>
            public Texture2D Texture
            {
                get { return _texture; }
            }

            /// <summary>
            /// Cleanup our references and unload from memory
            /// </summary>
            public void Dispose()
            {
                if (_texture != null)
                {
                    // Destroys the texture and drops the reference, so a second Dispose does
                    // nothing.
                    UnityEngine.Object.Destroy(_texture);
                    _texture = null;
                }
            }

            /// <summary>
            /// Gets the native texture pointer, needed to draw the texture to canvases
            /// </summary>
            /// <returns>The native texture pointer</returns>
            public IntPtr GetNativeTexturePtr()
            {
                return _texture.GetNativeTexturePtr();
            }
        }
    }
}
