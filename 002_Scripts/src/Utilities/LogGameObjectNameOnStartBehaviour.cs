/*
 * Writes this GameObject's name to the Unity console once, when Start runs.
 */
using UnityEngine;

namespace Utilities
{
    public class LogGameObjectNameOnStartBehaviour : MonoBehaviour
    {
        private void Start()
        {
            Debug.Log(
                "LogGameObjectNameOnStartBehaviour + Game object name: " + 
                    gameObject.name
                    );
        }
    }
}
