/*
 * Builds an AsyncLevelLoaderCompletedPassiveCondition around the scene loader assigned in the
 * inspector.
 */
using AppFlow.Conditions;
using ConditionsV2;
using ModulePresentationV2;
using UnityEngine;

namespace AppFlow.Behaviours
{
    public class AsyncLevelLoaderCompletedPassiveConditionBehaviour : AbstractPassiveConditionBehaviour<AsyncLevelLoaderCompletedPassiveCondition>
    {
        [SerializeField]
        private LoadAsyncSceneOnStartBehaviour _sceneLoader;

        /// <summary>
        /// The serialized loader serves as the condition's IAsyncLevelLoader, so it must be
        /// assigned before the condition reads LoadProgress.
        /// </summary>
        protected override ICondition GetCondition()
        {
            return new AsyncLevelLoaderCompletedPassiveCondition(_sceneLoader);
        }
    }
}
