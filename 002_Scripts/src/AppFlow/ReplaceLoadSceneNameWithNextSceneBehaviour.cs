/*
 * In Awake, overwrites the scene loader's SceneName with NextScene from the post-connection scene
 * provider singleton, which must already exist.
 */
using Scripts.AppWorkflow;
using UnityEngine;

namespace AppFlow
{
    public class ReplaceLoadSceneNameWithNextSceneBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private LoadSceneOnConditionMetBehaviour _sceneLoader;

        private void Awake()
        {
            _sceneLoader.SceneName = SingletonBehaviour<Utilities.PostConnectionSceneProviderBehaviour>.Instance.NextScene;
        }


    }
}
