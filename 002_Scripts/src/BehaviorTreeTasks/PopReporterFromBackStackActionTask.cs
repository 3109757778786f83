/*
 * Pops the top entry from the shared Android back-stack singleton, then succeeds straight away.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UI;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/App Flow")]
    public class PopReporterFromBackStackActionTask : ActionTask
    {
        protected override void OnExecute()
        {
            base.OnExecute();
            AndroidBackStackBehaviour.Instance.PopAction();
            EndAction(true);
        }
    }
}
