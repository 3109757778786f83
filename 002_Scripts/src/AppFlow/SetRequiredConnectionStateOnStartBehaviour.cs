/*
 * Writes a serialized connection-required flag into the RequiredConnectionStateProviderBehaviour
 * singleton once, when the component starts.
 */
using UnityEngine;

namespace AppFlow
{
    public class SetRequiredConnectionStateOnStartBehaviour : MonoBehaviour
    {
        [SerializeField]
        private bool _connectionRequired;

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

        private void Start()
        {
            // This runs only once, so later writes from other components, such as
            // SetRequiredConnectionStateOnConditionBehaviour, replace the value.
            RequiredStateProvider.ConnectionRequired = _connectionRequired;
        }
    }
}
