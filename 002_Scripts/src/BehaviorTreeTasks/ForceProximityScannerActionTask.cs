/*
 * Behaviour-tree action that calls ForceProximityScan on the blackboard's scan forcer and succeeds
 * in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Connection.Behaviours;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ForceProximityScannerActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<TemporaryProximityScanForcerBehaviour> _proximityScanForcer;

        protected override void OnExecute()
        {
            _proximityScanForcer.value.ForceProximityScan();

            EndAction(true);
            base.OnExecute();
        }
    }
}
