/*
 * Decorator that reports true whatever its child's result.
 */
using UnityEngine;

namespace BehaviorTree
{
    public class SucceederNode : AbstractDecoratorNode
    {
        protected override bool OnEvaluation(bool childEvaluation)
        {
            return true;
        }
    }
}
