/*
 * Waits for a module factory to report that it ended, and succeeds only if the reported resolution
 * code matches the chosen resolution. OnExecute attaches a handler to the factory's Ended event,
 * the handler ends the action, and OnStop detaches the handler so a later run does not add a
 * second subscription.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ModulePresentationV2;
using ConditionsV2;
using Scripts.BehaviorTreeTasks;

namespace Assets.Scripts.BehaviorTreeTasks {
    [Category("Sytavan Tasks")]
    public class OnFactoryDismissActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractModuleFactoryBehaviour> _factory;

        public ConditionResolution _expectedResolution;


        protected override void OnExecute()
        {
            _factory.value.Ended += Factory_value_Ended;

            base.OnExecute();
        }

        void Factory_value_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
            // The enum is cast to int to compare it with ResolutionCode. Any other code fails the
            // action instead of leaving it waiting.
            if (e.ResolutionCode == (int)_expectedResolution)
            {
                EndAction(true);
            }
            else
            {
                EndAction(false);
            }
        }

        protected override void OnStop()
        {
            if (!_factory.isNull) {
                _factory.value.Ended -= Factory_value_Ended;
            }

            base.OnStop();
        }
    }
}
