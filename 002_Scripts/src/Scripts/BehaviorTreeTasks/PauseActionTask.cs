/*
 * Sets the global time scale to 0 for the Pauses option and to 1 for any other option, then
 * succeeds immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class PauseActionTask : ActionTask
    {
        [RequiredField] public PauseOption _action;

        protected override void OnExecute()
        {
            Time.timeScale = GetScale();
            EndAction(true);
        }

        float GetScale()
        {
            return _action == PauseOption.Pauses ? 0f : 1f;
        }
    }
}
