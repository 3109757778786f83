using System;

namespace BehaviorTree
{
    /// <summary>
    /// Base for nodes with a single child: activating the node activates the child, and the
    /// child's result is passed through OnEvaluation before it is reported.
    /// </summary>
    public abstract class AbstractDecoratorNode : IDecoratorNode
    {
        protected bool _activated;

        public event EventHandler<EvaluatedEventArgs> Evaluated;

        protected INode ChildNode { get; private set; }

        /// <summary>
        /// Throws NoChildNodesException before any state changes if no child is set. The flag is
        /// set before the child starts, since the child may report synchronously.
        /// </summary>
        public virtual void Activate()
        {
            if (ChildNode == null)
            {
                throw new NoChildNodesException();
            }
            _activated = true;
            ChildNode.Activate();
        }

        /// <summary>
        /// Results the child reports afterwards are ignored.
        /// </summary>
        public virtual void Deactivate()
        {
            _activated = false;
            if (ChildNode != null)
            {
                ChildNode.Deactivate();
            }
        }

        /// <summary>
        /// Detaches from the child; the child itself is left to its owner.
        /// </summary>
        public virtual void Cleanup()
        {
            if (ChildNode != null)
            {
                ChildNode.Evaluated -= ChildNode_Evaluated;
            }
        }

        /// <summary>
        /// Replaces any earlier child, which is detached first. Null leaves the node without a
        /// child.
        /// </summary>
        public void SetChildNode(INode node)
        {
            if (ChildNode != null)
            {
                ChildNode.Evaluated -= ChildNode_Evaluated;
            }

            ChildNode = node;

            if (ChildNode != null)
            {
                ChildNode.Evaluated += ChildNode_Evaluated;
            }
        }

        /// <summary>
        /// Maps the child's result to this node's result.
        /// </summary>
        protected abstract bool OnEvaluation(bool childEvaluation);

        /// <summary>
        /// By default reports OnEvaluation of the child's result. Overrides may instead run the
        /// child again and report later.
        /// </summary>
        protected virtual void OnChildNodeEvaluated(EvaluatedEventArgs e)
        {
            SendEvaluatedEvent(new EvaluatedEventArgs() { Evaluation = OnEvaluation(e.Evaluation) });
        }

        /// <summary>
        /// Deactivates first, so listeners may activate the node again from their handler.
        /// </summary>
        protected void SendEvaluatedEvent(EvaluatedEventArgs e)
        {
            _activated = false;
            if (Evaluated != null)
            {
                Evaluated(this, e);
            }
        }

        private void ChildNode_Evaluated(object sender, EvaluatedEventArgs e)
        {
            if (_activated)
            {
                OnChildNodeEvaluated(e);
            }
        }
    }
}
