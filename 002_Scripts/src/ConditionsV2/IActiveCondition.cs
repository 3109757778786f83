/*
 * Condition that announces being met through the Met event and carries an integer resolution code.
 */
using System;

namespace ConditionsV2
{
    public interface IActiveCondition : ICondition
    {
        event EventHandler<ConditionMetEventArgs> Met;

        int ResolutionCode { get; set; }
    }
}
