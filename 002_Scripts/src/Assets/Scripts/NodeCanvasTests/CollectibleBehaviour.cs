/*
 * A MonoBehaviour that holds a private CollectibleAction reference field.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace Assets.Scripts.NodeCanvasTests
{
    internal class CollectibleBehaviour : MonoBehaviour
    {
        private CollectibleAction _collectibleAction;
    }
}
