/*
 * Singleton that passes Connect and Disconnect straight to the scene's
 * ForceBandConnectionAdapterBehaviour; Cleanup, StopScanning and Reconnect have empty bodies and
 * do nothing.
 */
using UnityEngine;
using Utilities;
using Connection;
using Settings;
using Scripts.Connection;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete Singleton behaviour that allows access to connect to the connection adapter
    /// </summary>
    public class ForceBandConnectorBehaviour : SingletonBehaviour<ForceBandConnectorBehaviour>, IConnectable
    {
        /// <summary>
        /// Must be assigned in the inspector, because Connect and Disconnect use it without a null
        /// check.
        /// </summary>
        [Attributes.Require, SerializeField]
        private ForceBandConnectionAdapterBehaviour _connectionAdapter;

        public void Connect()
        {
            _connectionAdapter.Connect();
        }
    
        public void Disconnect()
        {
            _connectionAdapter.Disconnect();
        }

        public void Cleanup()
        {
        }

        /// <summary>
        /// Calling this leaves the adapter's scanning unchanged.
        /// </summary>
        public void StopScanning()
        {
        }

        public void Reconnect()
        {
        }
    }
}
