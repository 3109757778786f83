/*
 * Shows a gesture dialog with a configured message and succeeds when the dialog factory raises
 * Ended. The handler is attached before the message is set and Show is called, so an end raised
 * during Show is still caught. OnStop detaches the handler.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.AppFlow.Behaviours.Dialogs;
using System;

namespace Assets.Scripts.BehaviorTreeTasks.PromptTasks
{
    [Category("Sytavan Tasks")]
    public class UseGestureDialogActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<UseGestureDialogModuleFactoryBehaviour> _gestureDialogFactory;

        [RequiredField]
        public string _message;

        protected override void OnExecute()
        {
            _gestureDialogFactory.value.Ended += GestureDialogFactory_Ended;
            _gestureDialogFactory.value.Message = _message;
            _gestureDialogFactory.value.Show();

            base.OnExecute();
        }

        void GestureDialogFactory_Ended(object sender, EventArgs e)
        {
            EndAction(true);
        }

        protected override void OnStop()
        {
            if (!_gestureDialogFactory.isNull) {
                _gestureDialogFactory.value.Ended -= GestureDialogFactory_Ended;
            }

            base.OnStop();
        }
    }
}
