/*
 * Loads every sprite under one Resources path on Awake and returns them by sprite name. When the
 * object is destroyed, the loaded sprites are unloaded again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Provides access to sprites for category icons (field _atlasResourcesPath)
/// </summary>
public class CardIconProviderBehaviour : MonoBehaviour
{
    [SerializeField] private string _atlasResourcesPath;

    private Sprite[] _cardIconSprites;
    private Dictionary<string, Sprite> _cardSpritesDictionary = new Dictionary<string, Sprite>();

    private void Awake()
    {
        LoadAtlasSprites();
    }

    private void LoadAtlasSprites()
    {
        _cardIconSprites = Resources.LoadAll<Sprite>(_atlasResourcesPath);
        foreach (Sprite cardSprite in _cardIconSprites)
        {
            // If several sprites share a name, the first one loaded is kept; Add would throw on
            // the duplicate key.
            if (_cardSpritesDictionary.ContainsKey(cardSprite.name) == false)
            {
                _cardSpritesDictionary.Add(cardSprite.name, cardSprite);
            }
        }
    }

    public Sprite GetCardIconSprite(string name)
    {
        Sprite foundSprite = null;

        // A missing name logs a warning and returns null, so callers must handle a null sprite.
        if (_cardSpritesDictionary.ContainsKey(name))
        {
            foundSprite = _cardSpritesDictionary[name];
        }
        else
        {
            Debug.LogWarning(string.Format("CardIconProviderBehaviour.GetCardIconSprite - sprite {0} did not exist in the card sprites dictionary.", name));
        }

        return foundSprite;
    }

	private void OnDestroy()
	{
		// After this, any call to GetCardIconSprite would throw, so lookups must not happen once
		// the object is destroyed.
		_cardSpritesDictionary = null;

		// The name test ignores case, so any sprite whose name contains "empty" stays loaded.
		foreach (Sprite cardSprite in _cardIconSprites)
		{
			// check to prevent move the default asset away
			if (cardSprite != null && cardSprite.name.ToLower().Contains("empty") == false)
			{
				Resources.UnloadAsset(cardSprite);
			}
		}
	}
}
