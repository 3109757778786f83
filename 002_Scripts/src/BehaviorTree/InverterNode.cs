/*
 * Decorator that reports the opposite of its child's result, so true becomes false.
 */
using UnityEngine;

namespace BehaviorTree
{
    public class InverterNode : AbstractDecoratorNode
    {
        protected override bool OnEvaluation(bool childEvaluation)
        {
            return !childEvaluation;
        }
    }
}
