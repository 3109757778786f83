/*
 * Mirrors each listed transform by negating its x scale and then scaling all axes by the scale
 * factor; Start does this once when flipOnStart is set. Passing false changes nothing.
 */
using System.Collections.Generic;
using Attributes;
using UnityEngine;

namespace UI
{
    public class FlipTransformOnXAxisBehaviour : AbstractTransformFlipperBehaviour
    {
        [SerializeField]
        private bool _flipOnStart;

        [Require]
        [SerializeField]
        private List<Transform> _transforms = new List<Transform>();

        [SerializeField] 
        private float _scaleFactor = 1;

        private void Start()
        {
            if (_flipOnStart)
            {
                FlipTransform(true);
            }
        }

        public override void FlipTransform(bool shouldFlip)
        {
            if (shouldFlip)
            {
                foreach (var t in _transforms)
                {
                    // Scale (1,1,1) with factor 2 becomes (-2,2,2); calling again negates x once
                    // more and multiplies by the factor again.
                    t.localScale = new Vector3(t.localScale.x * -1f, t.localScale.y, t.localScale.z) 
                                   * _scaleFactor;
                }
            }
        }
    }
}
