/*
 * Unity component wrapping a SucceederNode. Awake creates the node and subscribes to its result
 * before FillNode and SetChildNode run, and each result is forwarded unchanged. Activate,
 * Deactivate and SetChildNode go straight to the node, and OnDestroy runs Cleanup only if Awake
 * has created the node.
 */
using UnityEngine;

namespace BehaviorTree
{
    public class SucceederNodeBehaviour : AbstractDecoratorNodeBehaviour
    {
        private IDecoratorNode _succeederNode;

        void Awake()
        {
            _succeederNode = new SucceederNode();
            _succeederNode.Evaluated += SucceederNode_Evaluated;

            FillNode();

            SetChildNode(_childNode);
        }

        void SucceederNode_Evaluated (object sender, EvaluatedEventArgs e)
        {
            SendEvaluatedEvent(e);
        }

        public override void Activate()
        {
            _succeederNode.Activate();
        }
        public override void Deactivate()
        {
            _succeederNode.Deactivate();
        }

        public override void Cleanup()
        {
            _succeederNode.Evaluated -= SucceederNode_Evaluated;
            _succeederNode.Cleanup();
        }

        public override void SetChildNode(INode node)
        {
            _succeederNode.SetChildNode(node);
        }

        void OnDestroy()
        {
            if (_succeederNode != null)
            {
                Cleanup();
            }
        }
    }
}
