/*
 * Runnable that turns off every mesh renderer in its list when run; it never turns them back on.
 */
using System.Collections.Generic;
using Runnables;
using UnityEngine;

namespace Scripts.Effects
{
    public class DisableMeshRendererRunnableBehaviour : AbstractRunnableBehaviour
    {
        [SerializeField]
        List<MeshRenderer> _meshRenderers = new List<MeshRenderer>();

        public override void Run()
        {
            foreach (var meshRenderer in _meshRenderers)
            {
                meshRenderer.enabled = false;
            }
        }

    }
}
