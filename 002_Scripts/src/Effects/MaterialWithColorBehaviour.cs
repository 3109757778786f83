/*
 * Applies colors to one Material. Only SetColor has an effect, and it replaces the material's
 * whole color, alpha included.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Effects
{
    /// <summary>
    /// <see cref="AbstractThingWithColorBehaviour"/>
    /// </summary>
    public class MaterialWithColorBehaviour : AbstractThingWithColorBehaviour
    {
        [SerializeField]
        private Material _material;

        public override void SetAlpha(float alpha)
        {
            
        }

        public override void SetColor(Color color)
        {
            _material.color = color;
        }

    }
}
