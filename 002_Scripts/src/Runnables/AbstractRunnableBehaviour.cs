/*
 * Base for components offering one action through Run, so inspector lists can hold them.
 */
using UnityEngine;

namespace Runnables
{
    public abstract class AbstractRunnableBehaviour : MonoBehaviour, IRunnable
    {
        public abstract void Run();
    }
}
