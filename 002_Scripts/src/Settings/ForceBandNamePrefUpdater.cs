/*
 * Copies the connected Force Band's name into the name pref, but only while no name is stored yet.
 * The check runs once at construction and again on every connection-state change. Cleanup removes
 * the event subscription.
 */
using Scripts.Connection;
using Utilities;

namespace Settings {
        ///<summary>
        /// Stores the Force Band name player pref when it is connected and no name is stored yet.
        ///</summary>
        public class ForceBandNamePrefUpdater : ICleanable {
            private IConnectionAdapter _connectionAdapter;
            private IForceBandNamePrefManager _namePrefManager;

            public ForceBandNamePrefUpdater(IConnectionAdapter connectionAdapter, IForceBandNamePrefManager namePrefManager) {
                _connectionAdapter = connectionAdapter;
                // The subscription is made before the initial check so that no later state change
                // is missed.
                _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
                
                _namePrefManager = namePrefManager;

                // This covers a band that is already connected when the updater is built, since no
                // state-change event fires for it.
                UpdateForceBandName();
            }

            private void UpdateForceBandName() {
                if (ShouldUpdateForceBandName(_connectionAdapter.ConnectionState)) {
                    _namePrefManager.MyForceBandName = _connectionAdapter.ForceBandToy.Name;
                }
            }

            private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e) {
                UpdateForceBandName();
            }

            private bool ShouldUpdateForceBandName(ConnectionState connectionState) {
                // Both conditions must hold. Any state other than Connected, or an existing name,
                // leaves the pref untouched.
                return !_namePrefManager.HasName && connectionState == ConnectionState.Connected;
            }

            /// <summary>
            /// Call this when discarding the updater so the adapter stops calling back into it.
            /// </summary>
            public void Cleanup() {
                if (_connectionAdapter != null) {
                    _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
                }
            }
        }
}
