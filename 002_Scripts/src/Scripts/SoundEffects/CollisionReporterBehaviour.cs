/*
 * Turns Unity's OnCollisionEnter message into a C# event so other components can react to impacts
 * on this object's collider.
 */
using System;
using UnityEngine;

namespace Scripts.SoundEffects
{
    /// <summary>
    /// Reports collision using standard System.EventHandler format
    /// http://msdn.microsoft.com/en-us/library/db0e4fwf.aspx
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class CollisionReporterBehaviour : MonoBehaviour
    {
        public event EventHandler<CollidedEventArgs> Collided;

        [Serializable]
        public sealed class CollidedEventArgs : EventArgs
        {
            public Collision Collision { get; set; }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (Collided != null)
            {
                // Each collision gets a new args object; contacts that stay or end raise nothing.
                Collided(this, new CollidedEventArgs() { Collision = collision } );
            }
        }
    }
}
