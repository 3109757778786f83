/*
 * Passive condition that is met whenever the provider says a connection is required. The provider
 * is read on each IsMet query and the condition holds no subscriptions.
 */
using ConditionsV2;
using UnityEngine;

namespace AppFlow
{
    public class ConnectionRequiredPassiveCondition : AbstractCondition
    {
        private IRequiredConnectionStateProvider _requiredStateProvider;

        public ConnectionRequiredPassiveCondition(IRequiredConnectionStateProvider requiredStateProvider)
        {
            _requiredStateProvider = requiredStateProvider;
        }

        public override bool IsMet
        {
            get
            {
                // The value is written elsewhere, for example by
                // SetRequiredConnectionStateOnStartBehaviour.
                return _requiredStateProvider.ConnectionRequired;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
