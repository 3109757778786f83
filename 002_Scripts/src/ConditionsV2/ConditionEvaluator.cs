/*
 * Evaluator with an any-of rule: a null or empty list counts as met, the first met condition
 * returns true, and a list with none met returns false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ConditionsV2
{
    public class ConditionEvaluator : IConditionEvaluator
    {

        public bool AreConditionsMet(List<ICondition> conditions)
        {
            if (conditions != null && conditions.Count > 0)
            {
                foreach (ICondition condition in conditions)
                {
                    if (condition.IsMet)
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }
    }
}
