/*
 * Loads SceneName in single mode when any start condition raises Met. SceneName is public so other
 * components can replace it before then, as ReplaceLoadSceneNameWithNextSceneBehaviour does in its
 * Awake.
 */
using UnityEngine;
using ConditionsV2;
using UnityEngine.SceneManagement;

namespace Scripts.AppWorkflow
{
    public class LoadSceneOnConditionMetBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        private AbstractActiveConditionBehaviour[] _startConditions;
        
        [Attributes.Require]
        [SerializeField]
        public string SceneName;

        private void Awake()
        {
            // Tolerates an unassigned array; each entry is used as given.
            if(null != _startConditions)
            {
                foreach(AbstractActiveConditionBehaviour condition in _startConditions)
                {
                    condition.Met += Condition_Met;
                }
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            Debug.Log("LoadSceneOnConditionMetBehaviour + Should load level: " + SceneName);
            // Single mode unloads the current scene, including this component, which then
            // unsubscribes in OnDestroy.
            SceneManager.LoadScene(SceneName);
        }


        private void OnDestroy()
        {
            if(null != _startConditions)
            {
                foreach(AbstractActiveConditionBehaviour condition in _startConditions)
                {
                    condition.Met -= Condition_Met;
                }
            }
        }
    }
}
