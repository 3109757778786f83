/*
 * Shows a card's name, icon and rarity-colored chevrons on the front. Setting the name also refits
 * the text scalers, so a name change needs no separate layout call.
 */
using UnityEngine;

public class CardFrontDataSetterBehaviour : MonoBehaviour
{
    [SerializeField]
    private TextMesh _nameText;

    [SerializeField]
    private TextMesh _aurabeshText;

    [SerializeField]
    private TextMeshContentScalerBehaviour[] _scalers;

    [SerializeField]
    private SpriteRendererSpriteSetterBehaviour _icon;

    [SerializeField]
    private SpriteRendererColorSetterBehaviour _chevrons;
    #region public

    public void SetName(string text)
    {
        _nameText.text = text;
		_aurabeshText.text = text;
        FitContent();
    }

    public void SetIcon(Sprite sprite)
    {
        _icon.SetSprite(sprite);
    }

    public void SetChevronsColor(Color color)
    {
        _chevrons.SetColor(color);
    }

    #endregion

    #region non-public

    /// <summary>
    /// Runs every scaler in order, and an empty array leaves the layout as it is.
    /// </summary>
    private void FitContent()
    {
        foreach (var scaler in _scalers)
        {
            scaler.FitContent();
        }
    }

    #endregion
}
