/*
 * NodeCanvas action task that shows the module factory held in its required blackboard parameter
 * and ends the action as succeeded in the same step.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ModulePresentationV2;

namespace AppFlow
{
    [Category("Sytavan Tasks")]
    public class ShowModuleFactoryActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractModuleFactoryBehaviour> _factory;

        protected override void OnExecute()
        {
            _factory.value.Show();
            EndAction(true);
            base.OnExecute();
        }
    }
}
