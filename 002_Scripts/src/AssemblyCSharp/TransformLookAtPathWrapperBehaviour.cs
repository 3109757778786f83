using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Wrapper around giving lookat points for a transform.
    /// </summary>
    public class TransformLookAtPathWrapperBehaviour : Cameras.AbstractLookAtPathBehaviour {
        [SerializeField]
        private Transform _transform;

        public override Quaternion GetRotation(float sampleValue, Vector3 position)
        {
            // Looks toward the assigned target transform.
            Quaternion rotation = Quaternion.LookRotation(_transform.position - position, Vector3.up);
            return rotation;
        }
    }
}
