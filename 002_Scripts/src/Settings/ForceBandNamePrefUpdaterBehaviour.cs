/*
 * Keeps a ForceBandNamePrefUpdater alive for as long as this scene object exists. It is wired at
 * Start to the shared connection adapter and name preference manager singletons and cleaned up on
 * destroy.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;

namespace Settings {
    public class ForceBandNamePrefUpdaterBehaviour : UnityEngine.MonoBehaviour {

        private IConnectionAdapter _connectionAdapter;
        private IForceBandNamePrefManager _namePrefManager;
        private Utilities.ICleanable _namePrefUpdater;

        private IConnectionAdapter ConnectionAdapter {
            get {
                if (_connectionAdapter == null) {
                    _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
                }
                return _connectionAdapter;
            }
        }

        private IForceBandNamePrefManager NamePrefManager {
            get {
                if (_namePrefManager == null) {
                    _namePrefManager = SingletonBehaviour<MyForceBandNamePrefManagerBehaviour>.Instance;
                }
                return _namePrefManager;
            }
        }


        /// <summary>
        /// Creating it in Start means that singletons set up in the Awake of objects loaded with
        /// this one already exist.
        /// </summary>
        private void Start() {
            _namePrefUpdater = new ForceBandNamePrefUpdater(ConnectionAdapter, NamePrefManager);
        }


        private void OnDestroy() {
            // The field is still null if the object is destroyed before Start runs, and then there
            // is nothing to clean up.
            if (_namePrefUpdater != null) {
                _namePrefUpdater.Cleanup();
            }
        }


    }

}
