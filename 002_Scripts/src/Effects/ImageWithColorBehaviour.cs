/*
 * Applies colors to one UI Image. Only SetColor changes anything here, and it copies the whole
 * color, alpha included, onto the Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Effects
{
    /// <summary>
    /// <see cref="AbstractThingWithColorBehaviour"/>
    /// </summary>
    public class ImageWithColorBehaviour : AbstractThingWithColorBehaviour
    {
        [SerializeField]
        private Image _image;

        public override void SetAlpha(float alpha)
        {
            
        }

        public override void SetColor(Color color)
        {
                _image.color = color;
        }

    }
}
