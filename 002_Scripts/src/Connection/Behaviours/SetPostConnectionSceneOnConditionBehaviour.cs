/*
 * Writes the configured scene name into the post-connection scene provider's NextScene each time
 * any listed condition is met. Condition subscriptions last from Awake to OnDestroy. Repeated or
 * multiple met events just rewrite the same name. Null entries are skipped only when
 * unsubscribing.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class SetPostConnectionSceneOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Require]
        private AbstractActiveConditionBehaviour[] _conditions;

        [SerializeField, Require]
        private string _postConnectionScene;

        private void Awake() {
            for (int i = 0; i < _conditions.Length; i++) {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            SingletonBehaviour<Utilities.PostConnectionSceneProviderBehaviour>.Instance.NextScene = _postConnectionScene;
        }

        private void OnDestroy() {
            for (int i = 0; i < _conditions.Length; i++) {
                if(_conditions[i] != null) {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
