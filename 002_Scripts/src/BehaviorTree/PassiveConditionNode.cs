/*
 * Leaf node that, on activation, reports whether its condition is met at that moment; it keeps no
 * running state, so Deactivate does nothing.
 */
using UnityEngine;
using System;
using ConditionsV2;

namespace BehaviorTree
{
    public class PassiveConditionNode : INode
    {
        private ICondition _condition;

        public PassiveConditionNode(ICondition condition)
        {
            _condition = condition;
        }

        public event EventHandler<EvaluatedEventArgs> Evaluated;

        public void Activate()
        {
            SendEvaluation();
        }

        private void SendEvaluation()
        {
            if (Evaluated != null)
            {
                Evaluated(this, new EvaluatedEventArgs() { Evaluation = _condition.IsMet });
            }
        }

        public void Deactivate()
        {
            
        }

        public void Cleanup()
        {
            // Clearing the event drops every subscriber, parents included.
            Evaluated = null;
        }
    }
}
