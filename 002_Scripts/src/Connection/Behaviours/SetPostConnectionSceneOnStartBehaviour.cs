/*
 * In Start, delegates to a referenced SetPostConnectionSceneBehaviour so that its configured scene
 * becomes the provider's next scene.
 */
using Attributes;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class SetPostConnectionSceneOnStartBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private SetPostConnectionSceneBehaviour _sceneSetter;

        private void Start() {
            _sceneSetter.SetPostConnectionScene();
        }
    }
}
