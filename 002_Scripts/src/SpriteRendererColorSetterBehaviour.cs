/*
 * Applies a color, or only a new alpha, to every listed SpriteRenderer.
 */
using UnityEngine;

/// <summary>
/// <see cref="AbstractThingWithColorBehaviour"/>
/// </summary>
public class SpriteRendererColorSetterBehaviour : Effects.AbstractThingWithColorBehaviour
{
    [SerializeField]
    private SpriteRenderer[] _renderers;

    public override void SetAlpha(float alpha)
    {
        foreach (var renderer in _renderers)
        {
            renderer.color = GetColorWithNewAlpha(renderer, alpha);
        }
    }

    /// <summary>
    /// The full color replaces each renderer's color, alpha included.
    /// </summary>
    public override void SetColor(Color color)
    {
        foreach (var renderer in _renderers)
        {
            renderer.color = color;
        }
    }

    private Color GetColorWithNewAlpha(SpriteRenderer renderer, float alpha)
    {
        // Built from the renderer's current RGB, so only alpha changes. For example, (1, 1, 0, 1)
        // with alpha 0.5 becomes (1, 1, 0, 0.5).
        var newColor = new Color(renderer.color.r, renderer.color.g, renderer.color.b, alpha);

        return newColor;
    }
}
