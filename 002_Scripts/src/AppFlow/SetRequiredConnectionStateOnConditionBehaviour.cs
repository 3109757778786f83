/*
 * Writes a fixed connection-required flag into the RequiredConnectionStateProviderBehaviour
 * singleton whenever any listed active condition raises Met. The provider is looked up lazily on
 * first use, so the singleton only has to exist by the time a condition fires, not when this
 * component wakes.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

namespace AppFlow
{
    public class SetRequiredConnectionStateOnConditionBehaviour : MonoBehaviour
    {
        /// <summary>
        /// This value is copied into ConnectionRequired on each Met, so repeated Met events write
        /// the same value.
        /// </summary>
        [SerializeField]
        private bool _connectionRequired;

        [Require]
        [SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        private IRequiredConnectionStateProvider _requiredStateProvider;

        private IRequiredConnectionStateProvider RequiredStateProvider
        {
            get
            {
                if (_requiredStateProvider == null)
                {
                    _requiredStateProvider = SingletonBehaviour<RequiredConnectionStateProviderBehaviour>.Instance;
                }
                return _requiredStateProvider;
            }
        }

        private void Awake()
        {
            for (int i = 0; i < _conditions.Length; i++)
            {
                _conditions[i].Met += Condition_Met;
            }
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            RequiredStateProvider.ConnectionRequired = _connectionRequired;
        }

        private void OnDestroy()
        {
            for (int i = 0; i < _conditions.Length; i++)
            {
                // The null check covers conditions destroyed before this component.
                if (_conditions[i] != null)
                {
                    _conditions[i].Met -= Condition_Met;
                }
            }
        }
    }
}
