/*
 * Decides whether a whole list of conditions counts as met.
 */
using System.Collections.Generic;

namespace ConditionsV2
{
    public interface IConditionEvaluator
    {
        bool AreConditionsMet(List<ICondition> conditions);
    }
}
