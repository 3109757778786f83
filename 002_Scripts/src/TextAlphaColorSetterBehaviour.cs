/*
 * Sets a new alpha on every listed UI Text and keeps each one's RGB. SetColor leaves the texts
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <see cref="AbstractThingWithColorBehaviour"/>
/// </summary>
public class TextAlphaColorSetterBehaviour : Effects.AbstractThingWithColorBehaviour
{
    [SerializeField]
    private Text[] _text;

    public override void SetAlpha(float alpha)
    {
        foreach (var text in _text)
        {
            text.color = GetColorWithNewAlpha(text, alpha);
        }
    }

    public override void SetColor(Color color)
    {
    }

    private Color GetColorWithNewAlpha(Text text, float alpha)
    {
        // Built from the text's current RGB, so fading changes only alpha. For example, (0, 0, 0,
        // 1) with alpha 0.25 becomes (0, 0, 0, 0.25).
        var newColor = new Color(text.color.r, text.color.g, text.color.b, alpha);

        return newColor;
    }
}
