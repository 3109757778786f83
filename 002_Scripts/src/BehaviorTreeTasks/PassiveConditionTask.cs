/*
 * Reports the IsMet value of a passive condition behaviour supplied from the blackboard, read
 * fresh on every check with no caching or latching.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ConditionsV2;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class PassiveConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractPassiveConditionBehaviour> _passiveCondition;

        protected override bool OnCheck()
        {
            return _passiveCondition.value.IsMet;
        }
    }
}
