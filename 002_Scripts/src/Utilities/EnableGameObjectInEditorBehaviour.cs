/*
 * Activates the assigned GameObject in Start only when running inside the Unity editor, leaving it
 * as authored everywhere else.
 */
using UnityEngine;

namespace Utilities
{
    public class EnableGameObjectInEditorBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        GameObject _objectToEnable;

        void Start()
        {
            if( Application.isEditor )
            {
                _objectToEnable.SetActive(true);
            }
        }
    }
}
