using System.Collections.Generic;
using Connection.Behaviours;
using Scripts.Connection;
using Settings;
using UnityEngine;
using ForceBandConnectionAdapterBehaviour = global::Connection.ForceBandConnectionAdapterBehaviour;

namespace Tests.Connection
{
    /// <summary>
    /// Builds the band objects the entry scene's core holds (name preference, proximity ramp,
    /// Bluetooth detection, connection adapter) and records the adapter's state changes.
    /// </summary>
    public abstract class ConnectionTest : EngineTest
    {
        protected GameObject Core;
        protected MyForceBandNamePrefManagerBehaviour Names;
        protected ProximityProviderBehaviour Proximity;
        protected BluetoothStateDetectionAdapterBehaviour Bluetooth;
        protected ForceBandConnectionAdapterBehaviour Adapter;
        protected readonly List<ConnectionState> States = new List<ConnectionState>();

        /// <summary>The core objects; a saved band name is stored first when given.</summary>
        protected ForceBandConnectionAdapterBehaviour BuildCore(string savedName = null)
        {
            if (savedName != null)
            {
                PlayerPrefs.SetString("MyForceBandName", savedName);
            }

            Core = new GameObject("CoreApp");
            Adapter = AddBandCore(Core);
            Names = Core.GetComponent<MyForceBandNamePrefManagerBehaviour>();
            Proximity = Core.GetComponent<ProximityProviderBehaviour>();
            Bluetooth = Core.GetComponent<BluetoothStateDetectionAdapterBehaviour>();
            Adapter.ConnectionStateChanged += (sender, e) => States.Add(e.ConnectionState);
            return Adapter;
        }

        /// <summary>The core, connected to a band close by.</summary>
        protected ForceBandConnectionAdapterBehaviour ConnectedCore(string name = "FB-TEST")
        {
            BuildCore();
            Sim.SIM_addToy(2, name, -40);
            return ConnectCore(Adapter);
        }
    }
}
