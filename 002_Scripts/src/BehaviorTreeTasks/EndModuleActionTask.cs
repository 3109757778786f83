/*
 * Behaviour-tree action that hides a module factory and keeps running until the factory raises
 * Ended, then succeeds. The Ended handler is added on each execution and removed again in OnStop.
 */
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class EndModuleActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<ModuleFactoryBehaviour> _moduleFactory;

        protected override string OnInit()
        {
            return base.OnInit();
        }

        private void ModuleFactory_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
            UnityEngine.Debug.Log("ModuleActionTask+Ended");
            EndAction(true);
        }

        protected override void OnExecute()
        {
            // The handler is subscribed before Hide is called, so an Ended raised from inside Hide
            // still reaches it.
            _moduleFactory.value.Ended += ModuleFactory_Ended;
            _moduleFactory.value.Hide();
        }

        protected override void OnStop()
        {
            if (_moduleFactory.value != null)
            {
                _moduleFactory.value.Ended -= ModuleFactory_Ended;
            }
        }
    }
}
