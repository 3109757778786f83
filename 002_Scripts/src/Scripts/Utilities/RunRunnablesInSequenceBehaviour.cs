/*
 * A runnable whose Run runs each listed runnable in array order within the same call, so sequences
 * can nest.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Utilities
{
    public class RunRunnablesInSequenceBehaviour 
        : AbstractRunnableBehaviour
    {
        [SerializeField]
        private AbstractRunnableBehaviour[] _runnables;

        public override void Run()
        {
            foreach(AbstractRunnableBehaviour runnable in _runnables)
            {
                runnable.Run();
            }
        }
    }
}
