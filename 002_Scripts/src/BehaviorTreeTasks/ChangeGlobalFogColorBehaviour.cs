/*
 * Behaviour tree action that asks a fog controller to blend to a new fog color over a set length.
 * It either ends at once or waits for the controller's ColorDone event, and it ends straight away
 * when no controller is bound.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Effects;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ChangeGlobalFogColorBehaviour : ActionTask
    {

        public BBParameter<WorldFogControlerBehaviour> _controller;

        public Color _newFogColor;

        public bool _waitTillFinish;

        public float _interpalationLength = 1.0f;

        protected override void OnExecute()
        {
            if (!_controller.isNull)
            {
                if (_waitTillFinish)
                {
                    // Subscribed before the change starts, so a completion raised during
                    // ChangeFogColor itself is still caught.
                    _controller.value.ColorDone += Controler_ColorDone;
                    _controller.value.ChangeFogColor(_interpalationLength, _newFogColor);
                }
                else
                {
                    _controller.value.ChangeFogColor(_interpalationLength, _newFogColor);
                    EndAction();
                }
            }
            else
            {
                EndAction(true);
            }

            base.OnExecute();
        }

        void Controler_ColorDone(object sender, System.EventArgs e)
        {
            if (_controller.value != null)
            {
                // Unsubscribes so that repeated runs do not stack handlers.
                _controller.value.ColorDone -= Controler_ColorDone;
            }
            EndAction();
        }

    }
}
