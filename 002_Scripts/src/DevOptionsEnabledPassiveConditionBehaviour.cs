/*
 * Supplies a new developer-options condition each time the base behaviour asks for one.
 */
using ConditionsV2;

public class DevOptionsEnabledPassiveConditionBehaviour : AbstractPassiveConditionBehaviour
{
    protected override ICondition GetCondition()
    {
        return new DevOptionsEnabledPassiveCondition();
    }
}
