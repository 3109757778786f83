using System;
using UnityEngine;
using Connection;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete behaviour that provides access to the ForceBandBatteryStatusProvider
    /// </summary>
    public class ForceBandBatteryStatusProviderBehaviour : SingletonBehaviour<ForceBandBatteryStatusProviderBehaviour>, IBatteryStatusProvider, Utilities.ICleanable
    {
        /// <summary>
        /// Event raised when the battery state is provided
        /// </summary>
        public event System.EventHandler<BatteryStateReportedEventArgs> BatteryStateReported;

        /// <summary>
        /// Event raised when the USB state has been reported
        /// </summary>
        public event System.EventHandler<USBStateReportedEventArgs> USBStateReported;

        /// <summary>
        /// Holds the connection adapter
        /// </summary>
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Holds the BatteryStatusProvider
        /// </summary>
        private IBatteryStatusProvider _batteryStatusProvider;

        /// <summary>
        /// Gets the connection adapter. If no adapter has been provided, it will get an instance of the current behaviour
        /// </summary>
        /// <value>The connection adapter.</value>
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get
            {
                // The adapter is cached once a non-null singleton is found, and while it is null
                // each access looks it up again.
                if (_connectionAdapter == null)
                {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        /// <summary>
        /// Gets the battery status provider. If no provider exists, create one
        /// </summary>
        /// <value>The battery status provider.</value>
        private IBatteryStatusProvider BatteryStatusProvider
        {
            get
            {
                if (_batteryStatusProvider == null)
                {
                    // The provider is built once, and the connection adapter it receives stays
                    // fixed for this behaviour's lifetime.
                    _batteryStatusProvider = new ForceBandBatteryStatusProvider(ConnectionAdapter);
                }
                return _batteryStatusProvider;
            }
        }

        /// <summary>
        /// Raises the awake event and subscribes to BatteryStateReported and USBStateReported
        /// </summary>
        public override void Awake()
        {
            // Keep the base call, because this override replaces SingletonBehaviour's own Awake.
            base.Awake();

            // The first subscription builds the provider, and the USB subscription reuses it.
            BatteryStatusProvider.BatteryStateReported += BatteryStatusProvider_BatteryStateReported;
            BatteryStatusProvider.USBStateReported += BatteryStatusProvider_USBStateReported;
        }

        /// <summary>
        /// Request the battery state of the ForceBand
        /// </summary>
        public void RequestBatteryState()
        {
            // Results come back through BatteryStateReported, not as a return value.
            BatteryStatusProvider.RequestBatteryState();
        }

        /// <summary>
        /// Request the USB state of the ForceBand
        /// </summary>
        public void RequestUSBState()
        {
            BatteryStatusProvider.RequestUSBState();
        }


        /// <summary>
        /// Forces the BatteryStatusProvider_BatteryStateReported event
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void BatteryStatusProvider_BatteryStateReported(object sender, BatteryStateReportedEventArgs e)
        {
            // Both report events are re-raised with this behaviour as sender.
            if (BatteryStateReported != null)
                BatteryStateReported(this, e);
        }

        /// <summary>
        /// Forces the BatteryStatusProvider_USBStateReported event
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void BatteryStatusProvider_USBStateReported(object sender, USBStateReportedEventArgs e)
        {
            if (USBStateReported != null)
                USBStateReported(this, e);
        }

        /// <summary>
        /// Raises the destroy event and cleans up, unsubscribes from events
        /// </summary>
        public override void OnDestroy()
        {
            // Checking the field keeps teardown from building a provider. Cleanup runs before
            // unsubscribing here, so any report raised during Cleanup is still relayed.
            if (_batteryStatusProvider != null)
            {
                Cleanup();
                _batteryStatusProvider.BatteryStateReported -= BatteryStatusProvider_BatteryStateReported;
                _batteryStatusProvider.USBStateReported -= BatteryStatusProvider_USBStateReported;
            }
            // The base OnDestroy runs last, whether or not a provider was built.
            base.OnDestroy();
        }

        /// <summary>
        /// Cleanup this instance
        /// </summary>
        public void Cleanup()
        {
            // This goes through the property, so a call before Awake builds the provider first.
            BatteryStatusProvider.Cleanup();
        }
    }
}
