/*
 * Runs the single required runnable once, when Unity calls Start on this component.
 */
using Attributes;
using Runnables;
using UnityEngine;

namespace Scripts.Utilities
{
    public class RunRunnableOnStartBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private AbstractRunnableBehaviour _runnable;

        private void Start()
        {
            _runnable.Run();
        }
    }
}
