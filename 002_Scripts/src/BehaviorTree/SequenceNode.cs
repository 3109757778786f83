/*
 * Composite node that runs its children one after another, in the order they were added, and
 * continues only while each child reports true. The first false, or the last child's true, is
 * raised as the node's result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BehaviorTree.BehaviorTree;

namespace BehaviorTree
{
    public class SequenceNode : ICompositeNode
    {
        private List<INode> _childNodes = new List<INode>();
        private bool _activated;
        /// <summary>
        /// Points at the running child; it advances as soon as that child reports.
        /// </summary>
        private int _currentChildIndex;


        public event EventHandler<EvaluatedEventArgs> Evaluated;

        /// <summary>
        /// Like SelectorNode, marks itself activated before starting the first child, so child
        /// results that arrive after a deactivation are filtered out.
        /// </summary>
        public void Activate()
        {
            _activated = true;
            if (_childNodes.Count > 0)
            {
                _currentChildIndex = 0;
                ActivateCurrentChild();
            }
            else
            {
                throw new NoChildNodesException();
            }
        }

        public void Deactivate()
        {
            _activated = false;
            foreach (INode childNode in _childNodes)
            {
                childNode.Deactivate();
            }
        }

        private void ActivateCurrentChild()
        {
            var childNode = GetCurrentChild();
            childNode.Activate();
        }

        public void Add(INode childNode)
        {
            childNode.Evaluated += ChildNodeEvaluated;
            _childNodes.Add(childNode);
        }

        private INode GetCurrentChild()
        {
            return _childNodes[_currentChildIndex];
        }

        private void ChildNodeEvaluated(object sender, EvaluatedEventArgs args)
        {
            if (!_activated)
            {
                return;
            }
            // Advancing first means the index equals the child count once the last child has
            // reported, which ends the run. With children A, B and C: A true starts B, and B false
            // reports false, so C never runs.
            _currentChildIndex++;

            if (args.Evaluation && _currentChildIndex < _childNodes.Count)
            {
                ActivateCurrentChild();
            }
            else if (Evaluated != null)
            {
                Evaluated(this, new EvaluatedEventArgs() { Evaluation = args.Evaluation});
            }
        }

        public void Cleanup()
        {
            // Only the child at the current index is detached; the bounds check avoids reading
            // past the list once the index has moved beyond the last child.
            if (_currentChildIndex >= 0 && _currentChildIndex < _childNodes.Count)
            {
                var childNode = GetCurrentChild();
                childNode.Evaluated -= ChildNodeEvaluated;
            }
        }
    }
}
