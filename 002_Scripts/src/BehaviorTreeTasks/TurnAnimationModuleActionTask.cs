/*
 * Sets the turn direction on the animation module factory, shows the module, and succeeds when the
 * factory raises Ended. The direction and the handler are set before Show, so the module starts
 * with both in place. OnStop detaches the handler when the factory parameter is set.
 */
using AppFlow.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class TurnAnimationModuleActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<TurnAnimationModuleFactoryBehaviour> _turnModuleFactory;

        public TurnAnimationDirection _direction;

        protected override void OnExecute()
        {
            _turnModuleFactory.value.Direction = _direction;
            _turnModuleFactory.value.Ended += TurnModuleFactory_Ended;
            _turnModuleFactory.value.Show();

            base.OnExecute();
        }

        void TurnModuleFactory_Ended(object sender, ModulePresentationV2.ModuleFactoryEndedEventArgs e)
        {
            EndAction(true);
        }

        protected override void OnStop()
        {
            if (!_turnModuleFactory.isNull) {
                _turnModuleFactory.value.Ended -= TurnModuleFactory_Ended;
            }

            base.OnStop();
        }
    }
}
