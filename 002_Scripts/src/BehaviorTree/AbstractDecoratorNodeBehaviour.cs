using UnityEngine;

namespace BehaviorTree
{
    /// <summary>
    /// Unity component wrapping a decorator node; the child comes from the inspector, or else from
    /// the first node behaviour found below this object.
    /// </summary>
    public abstract class AbstractDecoratorNodeBehaviour : AbstractNodeBehaviour
    {
        [SerializeField]
        protected AbstractNodeBehaviour _childNode;

        public abstract void SetChildNode(INode node);

        /// <summary>
        /// Fills an unassigned _childNode from the children of this object, in hierarchy order.
        /// With none found _childNode stays null, and activating the node throws
        /// NoChildNodesException.
        /// </summary>
        protected void FillNode()
        {
            if (_childNode != null)
            {
                return;
            }

            foreach (AbstractNodeBehaviour node in GetComponentsInChildren<AbstractNodeBehaviour>(true))
            {
                if (node.gameObject != gameObject)
                {
                    _childNode = node;
                    return;
                }
            }

            Debug.LogWarning("No child node found for " + name);
        }
    }
}
