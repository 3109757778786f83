using UnityEngine;
using UnityEngine.SceneManagement;

namespace Scripts.UI
{
    /// <summary>
    /// A behaviour that loads a scene based on a provided name.
    /// </summary>
    public class LoadSceneBehaviour : MonoBehaviour
    {
        [SerializeField]
        private string _sceneName;

        /// <summary>
        /// Loads the scene with the configured name.
        /// </summary>
        public void LoadScene()
        {
            // The scene name must be in the build settings, or the load fails.
            SceneManager.LoadScene(_sceneName);
        }
    }
}
