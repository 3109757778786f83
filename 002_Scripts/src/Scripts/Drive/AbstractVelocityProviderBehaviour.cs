/*
 * Base type that lets velocity providers be referenced and chained as Unity components in
 * inspector fields.
 */
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public abstract class AbstractVelocityProviderBehaviour : MonoBehaviour, IVelocityProvider, ICleanable
    {
        public abstract Vector3 Velocity { get; set; }
        public abstract void Cleanup();
    }
}
