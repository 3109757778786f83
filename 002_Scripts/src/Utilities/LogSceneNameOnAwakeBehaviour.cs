/*
 * Logs the name of the active scene when this component's Awake runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Utilities
{
    public class LogSceneNameOnAwakeBehaviour : MonoBehaviour
    {
        private void Awake()
        {
            Debug.Log(
                "LogSceneNameOnAwakeBehaviour + Loaded scene: " + 
                SceneManager.GetActiveScene().name);
        }
    }
}
