/*
 * Activates the assigned GameObject in Start only on the iOS player, leaving it unchanged on every
 * other platform, including the editor.
 */
using UnityEngine;

namespace Utilities
{
    public class EnableGameObjectOniOSBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        GameObject _objectToEnable;

        void Start()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _objectToEnable.SetActive(true);
            }
        }
    }
}
