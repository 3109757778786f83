/*
 * Behaviour-tree action that dismisses a module with the chosen ConditionResolution and succeeds
 * immediately.
 */
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class DismissModuleWithResolutionCodeActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractModuleBehaviour> _module;

        public ConditionsV2.ConditionResolution _resolution;

        protected override void OnExecute()
        {
            // The cast passes the enum's underlying integer value.
            _module.value.Dismiss((int)_resolution);
            EndAction(true);
            base.OnExecute();
        }
    }
}
