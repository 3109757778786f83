/*
 * Trigger condition that turns true once something enters the shared trigger. With
 * _alreadyInCountsAsEntered set, the stay event counts too, so an occupant that is already inside
 * also satisfies it.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Utilities;

namespace Assets.Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class FiredTriggerEventOnEnterConditionTask : AbstractFiredTriggerEventConditionTask
    {
        public bool _alreadyInCountsAsEntered;

        protected override string OnInit()
        {
            _trigger.value.OnEnter += TriggeredHandler;
            if (_alreadyInCountsAsEntered)
            {
                _trigger.value.OnStay += TriggeredHandler;
            }
            return base.OnInit();
        }
    }
}
