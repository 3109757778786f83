/*
 * A runnable that, each time it runs, sets the serialized GameObject active or inactive to match
 * the Inspector flag.
 */
using Runnables;
using UnityEngine;

namespace Scripts.Utilities
{
    public class SetGameObjectStateRunnableBehaviour 
        : AbstractRunnableBehaviour
    {
        [SerializeField]
        private GameObject _obejct;

        [SerializeField]
        private bool _setState;

        public override void Run()
        {
            _obejct.SetActive(_setState);
        }
    }
}
