/*
 * Wraps a system mode change adapter as a scene singleton and re-raises its SystemModeChanged
 * events with this behaviour as sender. Awake builds the adapter through the lazy property,
 * subscribes to it, and starts listening when _startListeningOnStart is set. After that the
 * adapter exists for the rest of the object's life. The other members forward straight to it, and
 * OnDestroy cleans it up and unsubscribes.
 */
using UnityEngine;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using static Sytavan.ForceBandToy;
using System;
using Utilities;

namespace Connection.Behaviours {
    public class ForceBandSystemModeChangeAdapterBehaviour : SingletonBehaviour<ForceBandSystemModeChangeAdapterBehaviour>, ISystemModeChangeAdapter, ICleanable {
        public event EventHandler<SystemModeChangedEventArgs> SystemModeChanged;

        public SystemMode CurrentSystemMode { get { return SystemModeChangeAdapter.CurrentSystemMode; } }

        /// <summary>
        /// Built on first read from the connection adapter singleton; Awake is normally that first
        /// read.
        /// </summary>
        private ISystemModeChangeAdapter SystemModeChangeAdapter {
            get {
                if(_systemModeChangeAdapter == null) {
                    _systemModeChangeAdapter = new ForceBandSystemModeChangeAdapter(AbstractConnectionAdapterBehaviour.Instance);
                }

                return _systemModeChangeAdapter;
            }
        }

        [SerializeField]
        private bool _startListeningOnStart = true;

        private ISystemModeChangeAdapter _systemModeChangeAdapter;

        public override void Awake() {
            base.Awake();

            SystemModeChangeAdapter.SystemModeChanged += SystemModeChangeAdapter_SystemModeChanged;

            if(_startListeningOnStart) {
                SystemModeChangeAdapter.StartSystemModeChangeListening();
            }
        }

        /// <summary>
        /// Logs the previous and current mode, then forwards the same event args.
        /// </summary>
        void SystemModeChangeAdapter_SystemModeChanged(object sender, SystemModeChangedEventArgs e) {
            Debug.Log("ForceBandSystemModeChangeAdapterBehaviour + System mode changed: " + e.CurrentSystemMode + " previous: " + e.PreviousSystemMode);

            if(SystemModeChanged != null) {
                SystemModeChanged(this, e);
            }
        }

        public void StartSystemModeChangeListening() {
            SystemModeChangeAdapter.StartSystemModeChangeListening();
        }

        public void StopSystemModeChangeListening() {
            SystemModeChangeAdapter.StopSystemModeChangeListening();
        }

        public void Cleanup() {
            SystemModeChangeAdapter.Cleanup();
        }

        public void SetIdle() {
            // Uses the field directly, so it depends on Awake having already created the adapter
            // through the property.
            _systemModeChangeAdapter.SetIdle();
        }

        public override void OnDestroy() {
            base.OnDestroy();
            // Guarded because the adapter exists only if the property was read. Cleanup runs
            // before the handler is detached.
            if (_systemModeChangeAdapter != null) {
                Cleanup();
                _systemModeChangeAdapter.SystemModeChanged -= SystemModeChangeAdapter_SystemModeChanged;
            }
        }
    }
}
