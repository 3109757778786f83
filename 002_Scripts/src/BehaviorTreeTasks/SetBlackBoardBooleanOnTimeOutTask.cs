/*
 * Action that waits _timeOut seconds of frame time after it starts, then sets a blackboard bool to
 * true and ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class SetBlackBoardBooleanOnTimeOutTask : ActionTask
    {
        [RequiredField]
        public BBParameter<bool> _bool;

        public float _timeOut;

        private bool _startCountDown;

        private float _timer;


        protected override void OnExecute()
        {
            // Resets the countdown on each execution, so a rerun waits the full time again.
            _timer = 0f;
            _startCountDown = true;
        }

        protected override void OnUpdate()
        {
            if (_startCountDown)
            {
                _timer += Time.deltaTime;

                // A _timeOut of zero or below fires on the first update, not in OnExecute.
                if (_timer >= _timeOut)
                {
                    _startCountDown = false;
                    _bool.value = true;
                    EndAction(true);
                }
            }
        }
    }
}
