/*
 * Gives the passive-condition base a new condition that is met while SytavanAuth reports an
 * authenticated user.
 */
using ConditionsV2;

namespace AssetCopier
{
    // AbstractPassiveConditionBehaviour with a IsAuthenticatedWithSytavanCondition condition.
    public class IsAuthenticatedWithSytavanConditionBehaviour :
        AbstractPassiveConditionBehaviour<IsAuthenticatedWithSytavanConditionBehaviour>
    {
        protected override ICondition GetCondition()
        {
            return new IsAuthenticatedWithSytavanCondition();
        }
    }
}
