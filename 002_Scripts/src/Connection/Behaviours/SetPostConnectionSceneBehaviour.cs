/*
 * When SetPostConnectionScene is called, stores the configured scene name as the post-connection
 * scene provider singleton's NextScene. Each call overwrites the value an earlier call left.
 */
using Attributes;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class SetPostConnectionSceneBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private string _postConnectionScene;

        public void SetPostConnectionScene() {
            SingletonBehaviour<Utilities.PostConnectionSceneProviderBehaviour>.Instance.NextScene = _postConnectionScene;
        }
    }
}
