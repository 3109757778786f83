/*
 * Loads a named scene additively each time any of the listed active conditions raises Met.
 * Handlers are attached in Awake and detached in OnDestroy, which skips entries that are already
 * destroyed.
 */
using UnityEngine;
using ConditionsV2;
using UnityEngine.SceneManagement;


namespace AppFlow.Behaviours
{
    public class LoadSceneAdditivelyOnConditionMetBehaviour : MonoBehaviour
    {
        [SerializeField]
        private string _sceneName;

        [SerializeField]
        [Attributes.Require]
        private AbstractActiveConditionBehaviour[] _startConditions;

        private void Awake()
        {
            // The array and every entry in it must be assigned before Awake.
            for (int i = 0; i < _startConditions.Length; ++i)
            {
                _startConditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            // Every Met event starts its own additive load of the same scene.
            SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _startConditions.Length; ++i)
            {
                if (null != _startConditions[i])
                {
                    _startConditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
