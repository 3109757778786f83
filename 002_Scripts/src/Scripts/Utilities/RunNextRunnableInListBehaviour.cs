/*
 * Each Run call runs the runnable at the current index and then moves the index on by one.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Utilities
{
    public class RunNextRunnableInListBehaviour : MonoBehaviour
    {
        [SerializeField]
        private AbstractRunnableBehaviour[] _runnables;

        private int _postionInSequence;

        public void Run()
        {
            _runnables[_postionInSequence].Run();
            _postionInSequence++;
        }
    }
}
