/*
 * Behaviour-tree action that marks the configured FTUE step as done in FTUEProgressStorage and
 * succeeds immediately. Each task instance holds its own storage object.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Settings")]
    public class CompleteFTUEStepActionTask : ActionTask
    {
        [RequiredField] public FTUEProgressMask _ftueStep;

        private FTUEProgressStorage _ftueProgressStorage = new FTUEProgressStorage();

        protected override void OnExecute()
        {
            base.OnExecute();

            _ftueProgressStorage.Set(_ftueStep, true);
            EndAction(true);
        }
    }
}
