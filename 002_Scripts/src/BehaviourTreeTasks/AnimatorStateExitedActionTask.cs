/*
 * Action task that succeeds when an animator reporter announces the exit of a named state. The
 * name is hashed once in OnInit with Animator.StringToHash and compared against each exited
 * state's shortNameHash, which is the hash of the name without its layer path.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using AnimatorUtilities;
using UnityEngine;

namespace BehaviourTreeTasks
{
    [Category("Sytavan Tasks/AnimatorUtilities")]
    public class AnimatorStateExitedActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AnimatorStateChangedReporterBehaviour> _stateChangedReporter;

        [RequiredField]
        public string _stateName;
        private int _stateNameHash;

        protected override string OnInit()
        {
            // Changing _stateName after initialisation has no effect, because only this hash is
            // compared.
            _stateNameHash = Animator.StringToHash(_stateName);
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            _stateChangedReporter.value.StateExited += _stateChangedReporter_StateExited;
        }

        private void _stateChangedReporter_StateExited(object sender, AnimatorStateChangedEventArgs e)
        {
            // Exits of other states are ignored, and the task keeps running.
            if (e.StateInfo.shortNameHash == _stateNameHash)
            {
                EndAction(true);
            }
        }

        protected override void OnStop()
        {
            if (_stateChangedReporter != null)
            {
                _stateChangedReporter.value.StateExited -= _stateChangedReporter_StateExited;
            }
            base.OnStop();
        }
    }
}
