/*
 * Wraps a TemporaryProximityScanForcer in a component so that scenes can call ForceProximityScan
 * and Cleanup. The inner forcer is created on first use from the scanner filter provider and
 * connection adapter singletons, both resolved lazily, and is reused afterwards. OnDestroy runs
 * Cleanup only if the forcer was ever created.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class TemporaryProximityScanForcerBehaviour : MonoBehaviour, IProximityScanForcer, Utilities.ICleanable  {
        private IScannerFilterProvider _scannerFilterProvider;
        private Scripts.Connection.IConnectionAdapter _connectionAdapter;

        private IProximityScanForcer _proximityScanForcer;

        private IScannerFilterProvider ScannerFilterProvider {
            get {
                if(_scannerFilterProvider == null) {
                    _scannerFilterProvider = SingletonBehaviour<ForceBandScannerFilterProviderBehaviour>.Instance;
                }
                return _scannerFilterProvider;
            }
        }

        private Scripts.Connection.IConnectionAdapter ConnectionAdapter {
            get {
                if(_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        private IProximityScanForcer ProximityScanForcer {
            get {
                if (_proximityScanForcer == null) {
                    _proximityScanForcer = new TemporaryProximityScanForcer(ScannerFilterProvider, ConnectionAdapter);
                }
                return _proximityScanForcer;
            }
        }

        public void ForceProximityScan() {
            ProximityScanForcer.ForceProximityScan();
        }

        private void OnDestroy() {
            // Checking the field rather than the property means destroying an unused component
            // does not construct a forcer just to clean it up.
            if(_proximityScanForcer != null) {
                Cleanup();
            }
        }

        /// <summary>
        /// Cleanup goes through the lazy property, so calling it before any scan first constructs
        /// the inner forcer.
        /// </summary>
        public void Cleanup() {
            ProximityScanForcer.Cleanup();
        }
    }
}
