/*
 * Decorator that holds back its child. Activate resets the timer, and each Update call adds the
 * frame time until the total reaches the delay; the child is then activated once, and its result
 * passes through unchanged.
 */
using UnityEngine;

namespace BehaviorTree
{
    public class DelayNode : AbstractDecoratorNode
    {
        private float _delay;
        private float _timePassed;
        private bool _childActivated;

        public DelayNode(float delay)
        {
            _delay = delay;
        }

        public override void Activate()
        {
            if (ChildNode == null)
            {
                throw new NoChildNodesException();
            }
            _activated = true;
            _childActivated = false;
            _timePassed = 0;
        }

        protected override bool OnEvaluation(bool childEvaluation)
        {
            return childEvaluation;
        }

        /// <summary>
        /// Nothing happens unless a caller drives this each frame.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (_activated && !_childActivated)
            {
                _timePassed += deltaTime;
                // With a delay of 0.5 and steps of 0.2, the child starts on the third call, when
                // the total reaches 0.6.
                if (_timePassed >= _delay)
                {
                    _childActivated = true;
                    ChildNode.Activate();
                }
            }
        }
    }
}
