using Data;
using UnityEngine;

/// <summary>
/// Helper behaviour for loading card textures into memory and keeping them loaded until we unload them later again.
/// </summary>
public class CardTextureProviderBehaviour : MonoBehaviour
{
    [SerializeField]
    private string _baseResourcePath;

    private SingleResourceLoader<Texture> _textureLoader;
    /// <summary>
    /// Created on first use so _baseResourcePath is already serialized by that time.
    /// </summary>
    private SingleResourceLoader<Texture> TextureLoader
    {
        get
        {
            if (_textureLoader == null)
            {
                _textureLoader = new SingleResourceLoader<Texture>(_baseResourcePath);
            }

            return _textureLoader;
        }
    }

    public Texture GetTexture(string name)
    {
        return TextureLoader.Load(name);
    }

    private void OnDestroy()
    {
        // Unloads only when a texture has been requested.
        if (_textureLoader != null)
        {
            _textureLoader.Unload();
        }
    }
}
