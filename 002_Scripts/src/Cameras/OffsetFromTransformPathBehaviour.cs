using Cameras;
using UnityEngine;

namespace Cameras
{
    /// <summary>
    /// Lookat path that looks at a transform (field _target) with an offset (field _offset)
    /// </summary>
    public class OffsetFromTransformPathBehaviour : AbstractLookAtPathBehaviour {
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Vector3 _offset;

        public override Quaternion GetRotation(float sampleValue, Vector3 position)
        {
            // Looks from the sampled position toward the target plus the offset, with world up, so
            // the position must not equal that point.
            Quaternion rotation = Quaternion.LookRotation(_target.position + _offset - position, Vector3.up);
            return rotation;
        }
    }
}
