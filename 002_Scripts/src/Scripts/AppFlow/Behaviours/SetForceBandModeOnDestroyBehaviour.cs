/*
 * Applies a chosen ForceBandToy system mode through the connection adapter singleton when this
 * component is destroyed, for example when its scene unloads.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
    public class SetForceBandModeOnDestroyBehaviour : MonoBehaviour
    {
        [SerializeField]
        private SystemMode _systemMode;

        private IConnectionAdapter _connectionAdapter;

        private IConnectionAdapter ConnectionAdapter
        {
            get
            {
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        private void OnDestroy()
        {
            // Nothing else reads the property, so the singleton lookup always happens here, at
            // destroy time.
            ConnectionAdapter.ForceBandToy.Mode = _systemMode;
        }
    }
}
