using System;
using System.Collections.Generic;
using UnityEngine;

namespace Video
{
    /// <summary>
    /// Caches one Unity texture per native texture pointer. All are created with the size, format,
    /// mipmap and color-space settings given at construction.
    /// </summary>
    public class NativeTextureBridge : IDisposable
    {
        /// <summary>
        /// The width of the texture
        /// </summary>
        private readonly int _width;

        /// <summary>
        /// The height of the texture
        /// </summary>
        private readonly int _height;

        /// <summary>
        /// The texture format
        /// </summary>
        private readonly TextureFormat _format;

        /// <summary>
        /// Whether we have a mipmap or not
        /// </summary>
        private readonly bool _mipmap;

        /// <summary>
        /// Whether we are in linear color space
        /// </summary>
        private readonly bool _linear;

        /// <summary>
        /// The texture provider
        /// </summary>
        private readonly ITextureProvider _provider;

        /// <summary>
        /// The dictionary that holds our textures
        /// </summary>
        private readonly Dictionary<IntPtr, ITextureContainer> _textureMaps =
            new Dictionary<IntPtr, ITextureContainer>();

        /// <summary>
        /// Constructs the texture data used
        /// </summary>
        /// <param name="provider">The texture provider used to construct textures</param>
        /// <param name="width">The width of the texture</param>
        /// <param name="height">The height of the texture</param>
        /// <param name="format">The format the texture</param>
        /// <param name="mipmap">Whether or not the texture supports mipmap</param>
        /// <param name="linear">Whether linear color is supported in this texture</param>
        public NativeTextureBridge(ITextureProvider provider, int width, int height, TextureFormat format,
            bool mipmap, bool linear)
        {
            _provider = provider;
            _width = width;
            _height = height;
            _format = format;
            _mipmap = mipmap;
            _linear = linear;
        }

        /// <summary>
        /// Dispose of objects in the bridge
        /// </summary>
        public void Dispose()
        {
            // Disposes every cached container and clears the map, so later lookups create new
            // textures.
            foreach (var textureContainer in _textureMaps.Values)
            {
                if (textureContainer != null)
                    textureContainer.Dispose();
            }

            _textureMaps.Clear();
        }

        /// <summary>
        /// Gets or creates the texture for a given native texture
        /// </summary>
        /// <param name="nativeTexture">The texture to get the Unity texture for</param> 
        /// <returns>The texture for the given nativeTexture</returns>
        public ITextureContainer GetTextureForNativeTexture(IntPtr nativeTexture)
        {
            // A repeated pointer reuses its cached container. Each new pointer is wrapped by the
            // provider only once.
            if (_textureMaps.ContainsKey(nativeTexture))
            {
                return _textureMaps[nativeTexture];
            }
            // The assignment both stores and returns the created container. A null from the
            // provider is cached and returned again on later lookups.
            return _textureMaps[nativeTexture] = _provider.CreateTexture(_width, _height, _format, _mipmap, _linear,
                nativeTexture);
        }
    }
}
