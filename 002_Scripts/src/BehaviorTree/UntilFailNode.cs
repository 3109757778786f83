/*
 * Decorator that reruns its child after every true result. When the child finally reports false,
 * it reports true itself, so child results of true, true, false end with true.
 */
using UnityEngine;

namespace BehaviorTree
{
    public class UntilFailNode : AbstractDecoratorNode
    {
        protected override bool OnEvaluation(bool childEvaluation)
        {
            return childEvaluation;
        }

        protected override void OnChildNodeEvaluated(EvaluatedEventArgs e)
        {
            if (e.Evaluation)
            {
                ChildNode.Activate();
            }
            else
            {
                SendEvaluatedEvent(new EvaluatedEventArgs() {Evaluation = true});
            }
        }
    }
}
