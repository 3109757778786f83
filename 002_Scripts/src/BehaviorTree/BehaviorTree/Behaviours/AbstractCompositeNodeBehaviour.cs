using UnityEngine;

namespace BehaviorTree.BehaviorTree.Behaviours
{
    /// <summary>
    /// Unity component wrapping a composite node built by GetNewNode; the serialized children are
    /// added in array order and the node's result is relayed as this behaviour's own.
    /// </summary>
    public abstract class AbstractCompositeNodeBehaviour : AbstractNodeBehaviour
    {
        [SerializeField]
        private AbstractNodeBehaviour[] _childNodes;

        protected ICompositeNode _node;

        protected abstract ICompositeNode GetNewNode();

        protected virtual void Awake()
        {
            _node = GetNewNode();
            _node.Evaluated += Node_Evaluated;
            if (_childNodes != null)
            {
                foreach (var childNode in _childNodes)
                {
                    _node.Add(childNode);
                }
            }
        }

        /// <summary>
        /// Unsubscribes before cleaning up; nulling the node stops OnDestroy cleaning up twice.
        /// </summary>
        public override void Cleanup()
        {
            _node.Evaluated -= Node_Evaluated;
            _node.Cleanup();
            _node = null;
        }

        private void Node_Evaluated(object sender, EvaluatedEventArgs e)
        {
            SendEvaluatedEvent(e);
        }

        protected virtual void OnDestroy()
        {
            if (_node != null)
            {
                Cleanup();
            }
        }
    }
}
