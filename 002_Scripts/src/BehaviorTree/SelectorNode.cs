/*
 * Composite node that tries its children one at a time, in the order they were added, and moves on
 * only when a child reports false. The first true result, or the last child's false, becomes the
 * node's own result. The node then marks itself inactive, so later child results are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BehaviorTree.BehaviorTree;

namespace BehaviorTree
{
    public class SelectorNode : ICompositeNode
    {
        private List<INode> _childNodes = new List<INode>();
        private bool _activated;
        /// <summary>
        /// Index of the running child; it moves past that child as soon as the child reports.
        /// </summary>
        private int _currentChildIndex;

        public event EventHandler<EvaluatedEventArgs> Evaluated;

        public void Add(INode nodeToAdd)
        {
            nodeToAdd.Evaluated += ChildNodeEvaluated;
            _childNodes.Add(nodeToAdd);
        }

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
            if (_childNodes.Count > 0)
            {
                foreach (INode childNode in _childNodes)
                {
                    childNode.Deactivate();
                }
            }
        }

        private INode GetCurrentChild()
        {
            return _childNodes[_currentChildIndex];
        }

        private void ActivateCurrentChild()
        {
            var childNode = GetCurrentChild();
            childNode.Activate();
        }

        private void ChildNodeEvaluated(object sender, EvaluatedEventArgs args)
        {
            if (!_activated)
            {
                return;
            }
            // The index advances before the check, so after the last child it equals the child
            // count and the run ends. With children A, B and C: A false starts B, and B true
            // reports true without running C.
            _currentChildIndex++;

            if (!args.Evaluation && _currentChildIndex < _childNodes.Count)
            {
                ActivateCurrentChild();
            }
            else if (_activated)
            {
                if (Evaluated != null)
                {
                    Evaluated(this, new EvaluatedEventArgs(){Evaluation = args.Evaluation});
                }
                _activated = false;
            }
        }

        public void Cleanup()
        {
            if (_currentChildIndex >= 0 && _currentChildIndex < _childNodes.Count)
            {
                var childNode = GetCurrentChild();
                childNode.Evaluated -= ChildNodeEvaluated;
            }
        }
    }
}
