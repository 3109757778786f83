/*
 * Puts the base class's MaterialInstance onto the serialized Image, so the Image draws with that
 * material instead of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Effects
{
    /// <summary>
    /// <see cref="AbstractMaterialManagerBehaviour"/>
    /// </summary>
    public class ImageMaterialManagerBehaviour : AbstractMaterialManagerBehaviour
    {
        [SerializeField]
        private Image _image;


        protected override void InitializeMaterialHolder()
        {
            _image.material = this.MaterialInstance;
        }
    }
}
