/*
 * Runs the one runnable in the serialized array at the index the caller passes.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Utilities
{
    public class RunRunnableBehaviour : MonoBehaviour
    {
        [SerializeField]
        private AbstractRunnableBehaviour[] _runnables;

        public void Run(int element)
        {
            _runnables[element].Run();
        }
    }
}
