/*
 * Action that writes _desiredValue into the Bool of a blackboard-bound BoolBehaviour and ends
 * successfully in the same execution.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Utilities;

namespace BehaviorTreeTasks
{
    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class SetBoolActionTask : ActionTask
    {

        [ParadoxNotion.Design.RequiredField]
        public BBParameter<BoolBehaviour> _boolBehaviour;

        [ParadoxNotion.Design.RequiredField]
        public bool _desiredValue;

        protected override void OnExecute()
        {
            // The BoolBehaviour must be bound; its value is used without a null check.
            _boolBehaviour.value.Bool = _desiredValue;
            base.OnExecute();
            EndAction(true);
        }
    }
}
