/*
 * Unity component that wraps an UntilFailNode and forwards each result the node raises through
 * SendEvaluatedEvent, unchanged. Awake builds the node, calls FillNode, then passes _childNode to
 * the node and subscribes to its result. Activate, Deactivate and Cleanup delegate to the wrapped
 * node.
 */
using UnityEngine;

namespace BehaviorTree.Behaviours
{
    internal class UntilFailNodeBehaviour : AbstractDecoratorNodeBehaviour
    {
        private IDecoratorNode _untilFailNode;

        void Awake()
        {
            _untilFailNode = new UntilFailNode();

            // FillNode runs before the child is handed on, because the next call reads _childNode.
            FillNode();
            
            SetChildNode(_childNode);
        }

        public override void Activate()
        {
            _untilFailNode.Activate();
        }

        void OnDestroy()
        {
            Cleanup();
        }

        public override void Cleanup()
        {
            if (_untilFailNode != null)
            {
                _untilFailNode.Cleanup();
                // Unsubscribing keeps a destroyed component from forwarding further results.
                _untilFailNode.Evaluated -= UntilFailNode_Evaluated;
            }
        }

        public override void Deactivate()
        {
            _untilFailNode.Deactivate();
        }

        public override void SetChildNode(INode node)
        {
            _untilFailNode.SetChildNode(node);
            _untilFailNode.Evaluated += UntilFailNode_Evaluated;
        }

        void UntilFailNode_Evaluated (object sender, EvaluatedEventArgs e)
        {
            SendEvaluatedEvent(e);
        }
    }
}
