/*
 * Unity component that builds a SelectorNode in Awake from the serialized child behaviours, in
 * array order, and forwards the selector's result as its own event. Cleanup detaches from the
 * node, cleans it and drops the reference. OnDestroy calls Cleanup only while a node is still
 * held, so a node that was already cleaned is not cleaned a second time.
 */
using UnityEngine;

namespace BehaviorTree
{
    public class SelectorNodeBehaviour : AbstractNodeBehaviour
    {
        [SerializeField]
        private AbstractNodeBehaviour[] _childNodes;
        private SelectorNode _node;

        void Awake()
        {
            InitializeNode();
        }

        void InitializeNode()
        {
            _node = new SelectorNode();
            _node.Evaluated += SelectorNode_Evaluated;
            foreach (var childNode in _childNodes)
            {
                _node.Add(childNode);
            }
        }

        public override void Activate()
        {
            _node.Activate();
        }

        public override void Deactivate()
        {
            _node.Deactivate();
        }

        public override void Cleanup()
        {
            _node.Evaluated -= SelectorNode_Evaluated;
            _node.Cleanup();
            _node = null;
        }

        void SelectorNode_Evaluated (object sender, EvaluatedEventArgs e)
        {
            SendEvaluatedEvent(e);
        }

        void OnDestroy()
        {
            if (_node != null)
            {
                Cleanup();
            }
        }
    }
}
