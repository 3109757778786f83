/*
 * Re-initialises the temporary cache path through the utility that uses the external storage
 * permission, then succeeds in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Utilities;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ReinitializeTemporaryCachePathActionTask : ActionTask
    {
        protected override void OnExecute()
        {
            base.OnExecute();
            TemporaryCachePathUtility.ReinitializeTemporaryCachePathWithExternalStoragePermission();
            EndAction(true);
        }
    }
}
