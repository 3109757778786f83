/*
 * Disables the assigned script in Start on any run outside the Unity editor and leaves it enabled
 * in the editor.
 */
using UnityEngine;

namespace Utilities
{
    public class DisableOnDeviceBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        MonoBehaviour _scriptToDisable;

        void Start()
        {
            if(!Application.isEditor)
            {
                _scriptToDisable.enabled = false;
            }
        }
    }
}
