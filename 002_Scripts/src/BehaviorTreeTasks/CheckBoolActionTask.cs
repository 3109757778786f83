/*
 * Behaviour-tree action that compares a BoolBehaviour's Bool with _expectedValue and ends at once,
 * succeeding on a match and failing otherwise.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Utilities;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class CheckBoolActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<BoolBehaviour> _boolBehaviour;

        [RequiredField]
        public bool _expectedValue;

        protected override void OnExecute()
        {
            base.OnExecute();

            EndAction(_boolBehaviour.value.Bool == _expectedValue);
        }
    }
}
