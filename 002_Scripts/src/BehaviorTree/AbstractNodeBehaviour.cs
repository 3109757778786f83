using System;
using UnityEngine;

namespace BehaviorTree
{
    /// <summary>
    /// Unity component that is a node itself, so node behaviours can be wired together in the
    /// inspector and added to composite nodes.
    /// </summary>
    public abstract class AbstractNodeBehaviour : MonoBehaviour, INode
    {
        public event EventHandler<EvaluatedEventArgs> Evaluated;

        public abstract void Activate();

        public abstract void Deactivate();

        public abstract void Cleanup();

        /// <summary>
        /// Subclasses relay their inner node's result through this.
        /// </summary>
        protected void SendEvaluatedEvent(EvaluatedEventArgs e)
        {
            if (Evaluated != null)
            {
                Evaluated(this, e);
            }
        }
    }
}
