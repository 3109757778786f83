/*
 * Configures the force-turn gesture dialog factory with a message, a handedness and a required
 * sweep angle, shows it, and succeeds when the factory raises Ended. All settings are written
 * before Show, so the dialog opens with them. OnStop detaches the handler.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.UI;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks.PromptTasks
{
    [Category("Sytavan Tasks")]
    public class ForceTurnGestureDialogActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<ForceTurnGestureModuleFactory> _gestureDialogFactory;
        [RequiredField]
        public string _message;
        [RequiredField]
        public ForceTurnGestureModuleBehaviour.Handedness _handedness;

        /// <summary>
        /// Passed unchanged to the factory's RequiredSweepAngle. Defaults to 30.
        /// </summary>
        public float _requiredSweepAngle = 30;

        protected override string OnInit()
        {
            return base.OnInit();
        }

        void gestureDialogFactory_Ended(object sender, ModulePresentationV2.ModuleFactoryEndedEventArgs e)
        {
            EndAction(true);
        }

        protected override void OnExecute()
        {
            _gestureDialogFactory.value.Ended += gestureDialogFactory_Ended;
            _gestureDialogFactory.value.Message = _message;
            _gestureDialogFactory.value.Handedness = _handedness;
            _gestureDialogFactory.value.RequiredSweepAngle = _requiredSweepAngle;
            _gestureDialogFactory.value.Show();
        }

        protected override void OnStop()
        {
            // Skips detaching when the blackboard parameter resolves to null.
            if (_gestureDialogFactory.value != null)
            {
                _gestureDialogFactory.value.Ended -= gestureDialogFactory_Ended;
            }
        }
    }

}
