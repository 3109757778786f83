/*
 * Changes the alpha of one named color property on a Material. Awake caches the property ID and
 * the original color, SetAlpha writes the cached RGB with a new alpha, and OnDestroy writes the
 * original color back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialWithColorPropertyAlphaSetterBehaviour : Effects.AbstractThingWithColorBehaviour
{
[SerializeField]
        private Material _material;
        [SerializeField]
        private string _colorPropertyName;
        [SerializeField]
        private Text _tmp;

    int _propertyId;
    Color _materialColor;

    private void Awake()
    {
        _propertyId = Shader.PropertyToID(_colorPropertyName);
        // Read once here. Every later alpha change reuses this RGB, and OnDestroy restores this
        // exact color.
        _materialColor =_material.GetColor(_propertyId);
    }

    public override void SetAlpha(float alpha)
    {
        Color color = this.GetColorWithNewAlpha(_material, alpha);
        _material.SetColor(_propertyId, color);
    }

    private Color GetColorWithNewAlpha(Material material, float alpha)
    {
        // Uses the RGB cached in Awake, not the material's live value. Color changes made
        // elsewhere to this property are overwritten by the next SetAlpha.
        var newColor = new Color(_materialColor.r, _materialColor.g, _materialColor.b, alpha);

        return newColor;
    }

    private void OnDestroy()
    {

       // Puts the property back to its Awake value, so the material ends with the color it had
       // before this component changed it.
       _material.SetColor(_propertyId,_materialColor);
       }

    public override void SetColor(Color color)
    {
    }
}
