/*
 * Holds references to the text meshes and renderers on the normal card back and gives one setter
 * per field, so a caller fills the back piece by piece. The text setters only assign strings.
 * Layout is refit separately by SetScalers, which a caller runs after the texts are in place.
 */
using UnityEngine;

public class CardBackDataSetterBehaviour : MonoBehaviour
{
    [SerializeField]
    private TextMesh _appearanceText;

    [SerializeField]
    private TextMesh _affiliationsText;

    [SerializeField]
    private TextMesh _connectionsText;

    [SerializeField]
    private TextMesh _funFactText;

    [SerializeField]
    private TextMesh _nameText;

    [SerializeField]
    private TextMesh _nameAurbeshText;

    [SerializeField]
    private TextMeshContentScalerBehaviour[] _scalers;

    [SerializeField]
    private GameObject _availableInCombatTrainingText;

    [SerializeField]
    private SpriteRendererSpriteSetterBehaviour _typeIcon;

	[SerializeField]
	private SpriteRendererColorSetterBehaviour _rarityColor;

    #region public

    public void SetAppearanceText(string text)
    {
        _appearanceText.text = text;
    }

    public void SetAffiliationsText(string text)
    {
        _affiliationsText.text = text;
    }

    public void SetConnectionsText(string text)
    {
        _connectionsText.text = text;
    }

    public void SetFunFactText(string text)
    {
        _funFactText.text = text;
    }

    public void SetNameText(string text)
    {
        // The same string goes to both name text meshes, so the two always show one name.
        _nameText.text = text;
		_nameAurbeshText.text = text;
    }

	public void SetIcon(Sprite sprite)
	{
		_typeIcon.SetSprite(sprite);
	}

	public void SetRarityColor(Color color)
	{
		_rarityColor.SetColor(color);
	}

    /// <summary>
    /// Each scaler refits its text mesh to the content it holds now, so calling this before the
    /// texts are set fits the old strings.
    /// </summary>
    public void SetScalers()
    {
        foreach (var scaler in _scalers)
        {
            scaler.FitContent();
        }
    }

    public void SetAvailableInCombatTrainingShowing(bool showing)
    {
        _availableInCombatTrainingText.SetActive(showing);
    }

    #endregion
}
