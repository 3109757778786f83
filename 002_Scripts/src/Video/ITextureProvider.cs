using System;
using UnityEngine;

namespace Video
{
    /// <summary>
    /// Defines an interface for an object that wraps the functionality
    /// of the static class: <see cref="SharedTextureLite"/>
    /// </summary>
    public interface ITextureProvider
    {
        /// <summary>
        /// The same as calling <see cref="SharedTextureLite.CreateTextureLite"/>
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="format">Format.</param>
        /// <param name="mipmap">If set to <c>true</c> mipmap.</param>
        /// <param name="linear">If set to <c>true</c> linear.</param>
        /// <param name="textureId">Texture identifier.</param>
        ITextureContainer CreateTexture(int width, int height, TextureFormat format, bool mipmap, bool linear, IntPtr textureId);
    }

    /// <summary>
    /// Dispose to release the texture; the native pointer is not valid after that.
    /// </summary>
    public interface ITextureContainer : IDisposable
    {
        /// <summary>
        /// The same as calling <see cref="SharedTextureLite.Texture.GetNativeTexturePtr"/>
        /// </summary>
        /// <returns>The native texture ptr.</returns>
        IntPtr GetNativeTexturePtr();
    }
}
