using UnityEngine.SceneManagement;
using Utilities;

namespace AppFlow
{
    public class SetPreConnectionSceneOnStartBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Runs on Start, so the name recorded is whichever scene is active when this object
        /// starts, kept as the scene to return to before connecting.
        /// </summary>
        private void Start()
        {
            // set the preconnection scene here - from before this one
            SingletonBehaviour<PreConnectionSceneProviderBehaviour>.Instance.PreviousScene = SceneManager.GetActiveScene().name;
        }
    }
}
