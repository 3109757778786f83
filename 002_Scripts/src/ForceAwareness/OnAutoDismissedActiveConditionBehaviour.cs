/*
 * Supplies the condition for the base behaviour by wrapping the serialized auto-dismisser in an
 * OnAutoDismissedActiveCondition with resolution code zero; each GetCondition call makes a new,
 * separately subscribed condition.
 */
using UnityEngine;

namespace ForceAwareness
{
    using ConditionsV2;
    using Scripts.ForceAwareness;

    public class OnAutoDismissedActiveConditionBehaviour : AbstractActiveConditionBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private AutoFlipAndDismissBehaviour _autoDismisser;

        protected override IActiveCondition GetCondition()
        {
            return new OnAutoDismissedActiveCondition(_autoDismisser);
        }
    }
}
