/*
 * Turns off the forced proximity filter on the scanner filter provider, switches
 * connect-on-discovery back on in the connection adapter, optionally starts a connection, and
 * succeeds in the same frame. Both services are singletons that are fetched lazily and cached in
 * fields, so later runs reuse the same instances.
 */
using UnityEngine;
using Connection.Behaviours;
using Scripts.Connection.Behaviours;
using Connection;
using Scripts.Connection;
using Scripts.AppFlow.Behaviours;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks")]
    public class ResetForcedScannerFilterActionTask : ActionTask
    {
        /// <summary>
        /// When true, Connect is called after both settings have been written, within the same
        /// execution.
        /// </summary>
        public bool ShouldConnectPostReset = false;

        IScannerFilterProvider _scannerFilterProvider;

        private IConnectionAdapter _connectionAdapter;

        IScannerFilterProvider ScannerFilterProvider
        {
            get
            {
                if (_scannerFilterProvider == null)
                {
                    _scannerFilterProvider = SingletonBehaviour<ForceBandScannerFilterProviderBehaviour>.Instance;
                }

                return _scannerFilterProvider;
            }
        }

        /// <summary>
        /// Toy connection adapter.
        /// </summary>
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

        protected override void OnExecute()
        {
            ScannerFilterProvider.ForceProximityFilter = false;
            ConnectionAdapter.ConnectOnDiscovery = true;

            if (ShouldConnectPostReset)
            {
                ConnectionAdapter.Connect();
            }

            EndAction(true);
            base.OnExecute();
        }
    }
}
