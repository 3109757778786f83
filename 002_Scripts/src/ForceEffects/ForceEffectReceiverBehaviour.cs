/*
 * Raises ForceEffectReceived with the current force of any PhysicalForceEffectBehaviour object
 * that enters this collider's trigger, so other components can react to it.
 */
using System;
using UnityEngine;

namespace ForceEffects
{
    [RequireComponent(typeof(Collider))]
    public class ForceEffectReceiverBehaviour : MonoBehaviour
    {

        public event EventHandler<ForceEffectEventArgs> ForceEffectReceived;

        void OnTriggerEnter(Collider other)
        {
            var forceEffect = other.gameObject.GetComponent<PhysicalForceEffectBehaviour>();
            // Nothing is raised when the entering object has no force effect or when no handler is
            // attached.
            if (forceEffect != null && ForceEffectReceived != null)
            {
                ForceEffectReceived(this, new ForceEffectEventArgs() {Force = forceEffect.Force});
            }
        }
    }

    [Serializable]
    public class ForceEffectEventArgs : EventArgs
    {
        public Vector3 Force { get; set; }
    }
}
