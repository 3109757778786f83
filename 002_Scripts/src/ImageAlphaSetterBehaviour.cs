/*
 * Sets a new alpha on every listed UI Image and keeps each one's RGB. SetColor leaves the images
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <see cref="AbstractThingWithColorBehaviour"/>
/// </summary>
public class ImageAlphaSetterBehaviour : Effects.AbstractThingWithColorBehaviour
{
        [SerializeField]
        private Image[] _images;
    public override void SetAlpha(float alpha)
    {
        foreach(Image image in _images)
        {
            image.color = GetColorWithNewAlpha(image, alpha);
        }
    }

    public override void SetColor(Color color)
    {
    }

    private Color GetColorWithNewAlpha(Image image, float alpha)
    {
        // Built from the Image's current RGB, so repeated calls change only alpha. For example,
        // (0.4, 0.6, 1, 1) with alpha 0 becomes (0.4, 0.6, 1, 0).
        var newColor = new Color(image.color.r, image.color.g, image.color.b, alpha);

        return newColor;
    }
}
