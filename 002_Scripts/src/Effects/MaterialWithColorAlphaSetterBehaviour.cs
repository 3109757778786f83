/*
 * Replaces the alpha of each listed material's color and keeps its RGB. Start sets every material
 * to half alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Effects
{
    public class MaterialWithColorAlphaSetterBehaviour : AbstractThingWithColorBehaviour
    {
        [SerializeField]
        private Material[] _materials;

        void Start()
        {
            // Runs once at startup, so every listed material begins at alpha 0.5 no matter what
            // alpha was set before.
            this.SetAlpha(0.5f);
        }

        public override void SetAlpha(float alpha)
        {
            foreach(var material in _materials)
            {
                material.color = GetColorWithNewAlpha(material, alpha);
            }
        }

        private Color GetColorWithNewAlpha(Material material, float alpha)
        {
            // Rebuilds the color from the material's current RGB, so only alpha changes. For
            // example, (1, 0.2, 0.2, 1) with alpha 0.3 becomes (1, 0.2, 0.2, 0.3).
            var newColor = new Color(material.color.r, material.color.g, material.color.b, alpha);

            return newColor;
        }

        public override void SetColor(Color color)
        {
            
        }
    }
}
