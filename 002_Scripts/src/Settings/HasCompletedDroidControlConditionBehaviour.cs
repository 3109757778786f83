/*
 * Scene component that gives its passive condition base a new droid control completion check on
 * each request.
 */
namespace Settings {

    public class HasCompletedDroidControlConditionBehaviour : ConditionsV2.AbstractPassiveConditionBehaviour {

        protected override ConditionsV2.ICondition GetCondition() {
            return new HasCompletedDroidControlCondition();
        }
    }

}
