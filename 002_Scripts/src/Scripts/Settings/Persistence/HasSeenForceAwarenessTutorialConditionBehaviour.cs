/*
 * Scene component that gives its passive condition base a new force awareness tutorial check on
 * each request.
 */
namespace Scripts.Settings.Persistence
{
    public class HasSeenForceAwarenessTutorialConditionBehaviour : ConditionsV2.AbstractPassiveConditionBehaviour {

        protected override ConditionsV2.ICondition GetCondition() {
            return new HasSeenForceAwarenessTutorialCondition();
        }
    }
}
