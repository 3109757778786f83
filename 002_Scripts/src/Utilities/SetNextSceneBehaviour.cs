/*
 * Hands the configured scene name to the PostConnectionSceneProviderBehaviour singleton as its
 * NextScene when SetNextScene is called.
 */
using Attributes;
using UnityEngine;

namespace Utilities
{
    public class SetNextSceneBehaviour : MonoBehaviour
    {
        [Require] [SerializeField]
        private string _nextScene;

        public void SetNextScene()
        {
            SingletonBehaviour<PostConnectionSceneProviderBehaviour>.Instance.NextScene = this._nextScene;
        }
    }
}
