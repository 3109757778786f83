/*
 * Decorator that reruns its child after each result, whether true or false, and reports true once
 * the run count reaches MaxRepetitions; a negative maximum repeats without end.
 */
using UnityEngine;

namespace BehaviorTree
{
    public class RepeaterNode : AbstractDecoratorNode
    {
        private int _numActivations;

        public RepeaterNode(int maxRepetitions = -1)
        {
            MaxRepetitions = maxRepetitions;
        }

        public int MaxRepetitions { get; set;}

        public override void Activate()
        {
            _numActivations = 1;
            base.Activate();
        }

        protected override bool OnEvaluation(bool childEvaluation)
        {
            return true;
        }

        protected override void OnChildNodeEvaluated(EvaluatedEventArgs e)
        {
            // The count starts at 1 for the first run. With MaxRepetitions 3, counts 1 and 2
            // trigger reruns, and after the third result the node reports true.
            if (MaxRepetitions < 0 || _numActivations < MaxRepetitions)
            {
                _numActivations++;
                ChildNode.Activate();
            }
            else
            {
                SendEvaluatedEvent(new EvaluatedEventArgs() { Evaluation = true });
            }
        }
    }
}
