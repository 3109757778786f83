/*
 * Wraps the RequiredConnectionStateProviderBehaviour singleton in a
 * ConnectionRequiredPassiveCondition, so no inspector reference is needed.
 */
using ConditionsV2;
using UnityEngine;

namespace AppFlow
{
    public class ConnectionRequiredPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
    {
        protected override ICondition GetCondition()
        {
            return new ConnectionRequiredPassiveCondition(SingletonBehaviour<RequiredConnectionStateProviderBehaviour>.Instance);
        }
    }
}
