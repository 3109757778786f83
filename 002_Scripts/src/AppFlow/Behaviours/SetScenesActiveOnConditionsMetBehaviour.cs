/*
 * Activates the scene of every serialized async scene loader as soon as any one of the listed
 * active conditions raises Met. Handlers are attached in Awake and removed in OnDestroy, so the
 * condition array must be filled before the object wakes.
 */
using ConditionsV2;
using UnityEngine;

namespace AppFlow.Behaviours
{
    public class SetScenesActiveOnConditionsMetBehaviour : MonoBehaviour
    {
        [SerializeField]
        private LoadAsyncSceneOnStartBehaviour[] _asyncSceneLoaders;

        [SerializeField]
        private AbstractActiveConditionBehaviour[] _startConditions;

        private void Awake()
        {
            for (int i = 0; i < _startConditions.Length; i++)
            {
                _startConditions[i].Met += StartCondition_Met;
            }
        }

        /// <summary>
        /// Any condition's Met calls ActivateScene on all loaders, so if two conditions fire, each
        /// loader gets two calls.
        /// </summary>
        private void StartCondition_Met(object sender, ConditionMetEventArgs e)
        {
            LoadAsyncSceneOnStartBehaviour[] asyncSceneLoaders = _asyncSceneLoaders;
            foreach (LoadAsyncSceneOnStartBehaviour loader in asyncSceneLoaders)
            {
                loader.ActivateScene();
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _startConditions.Length; i++)
            {
                if (_startConditions[i] != null)
                {
                    _startConditions[i].Met -= StartCondition_Met;
                }
            }
        }
    }
}
