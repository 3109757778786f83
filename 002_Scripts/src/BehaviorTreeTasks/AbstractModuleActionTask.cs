/*
 * Action task that shows a module through its factory, stays running until the factory raises
 * Ended, and then succeeds.
 */
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class AbstractModuleActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractModuleFactoryBehaviour> _moduleFactory;

        protected override string OnInit()
        {
            return base.OnInit();
        }

        private void ModuleFactory_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
            Debug.Log("AbstractModuleActionTask+Ended");
            EndAction(true);
        }

        protected override void OnExecute()
        {
            // Subscribing before Show means an Ended raised during Show itself still ends the
            // action.
            _moduleFactory.value.Ended += ModuleFactory_Ended;
            _moduleFactory.value.Show();
        }

        protected override void OnStop()
        {
            // The handler is detached only when the blackboard still resolves to a factory.
            if (_moduleFactory.value != null)
            {
                _moduleFactory.value.Ended -= ModuleFactory_Ended;
            }
        }
    }
}
