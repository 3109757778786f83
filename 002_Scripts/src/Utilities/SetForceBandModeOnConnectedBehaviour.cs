/*
 * Whenever the connection adapter reports the Connected state, logs and then writes the
 * Inspector's system mode to the adapter's force band toy; other states are ignored. The adapter
 * comes from a singleton read on first use, with the subscription made in Awake and removed in
 * OnDestroy.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using static Sytavan.ForceBandToy;
using UnityEngine;

namespace Utilities
{
    public class SetForceBandModeOnConnectedBehaviour : MonoBehaviour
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
                    _connectionAdapter =
                        AbstractConnectionAdapterBehaviour.Instance;
                }

                return _connectionAdapter;
            }
        }

        private void Awake()
        {
            ConnectionAdapter.ConnectionStateChanged +=
                ConnectionAdapter_ConnectionStateChanged;
        }

        private void ConnectionAdapter_ConnectionStateChanged(
            object sender, ConnectionEventArgs e)
        {
            // Every new connection passes through here, so the mode is applied again after each
            // reconnect.
            if (e.ConnectionState == ConnectionState.Connected)
            {
                Debug.Log(
                    "SetForceBandModeOnConnectedBehaviour + " + 
                    "Setting system mode to: " + 
                    _systemMode);

                ConnectionAdapter.ForceBandToy.Mode = _systemMode;
            }
        }

        private void OnDestroy()
        {
            // Checks the field rather than the property, so tearing down never triggers the
            // singleton lookup.
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -=
                    ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
