/*
 * Loads the post-connection scene named by the scene provider singleton as soon as any one of the
 * configured active conditions reports Met.
 */
using ConditionsV2;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;

namespace Connection.Behaviours {
    public class LoadPostConnectionSceneOnConditionBehaviour : MonoBehaviour {
        [SerializeField, Attributes.Require]
        private AbstractActiveConditionBehaviour[] _startConditions;

        private PostConnectionSceneProviderBehaviour SceneProvider { get { return PostConnectionSceneProviderBehaviour.Instance; } }

        private void Awake() {
            for(int i = 0; i < _startConditions.Length; i++) {
                _startConditions[i].Met += Condition_Met;
            }
        }

        /// <summary>
        /// The provider is read when a condition fires, so NextScene may change up to that moment.
        /// LoadScene without a mode replaces the open scenes.
        /// </summary>
        private void Condition_Met(object sender, ConditionMetEventArgs e) {
            Debug.Log("LoadPostConnectionSceneOnConditionBehaviour + Should load level: " + SceneProvider.NextScene);
            SceneManager.LoadScene(SceneProvider.NextScene);
        }

        private void OnDestroy() {
            for(int i = 0; i < _startConditions.Length; i++) {
                // Skips entries Unity has already destroyed, which compare equal to null.
                if(_startConditions[i] != null) {
                    _startConditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
