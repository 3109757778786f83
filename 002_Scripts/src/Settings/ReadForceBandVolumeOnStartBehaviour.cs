/*
 * When the scene object starts, asks the shared app mode adapter once to read the audio volume;
 * the adapter singleton is looked up on first use and then cached.
 */
using Connection.Behaviours;

namespace Settings {
    public class ReadForceBandVolumeOnStartBehaviour : UnityEngine.MonoBehaviour {
        private Connection.IAppModeAdapter _appModeAdapter;

        private Connection.IAppModeAdapter AppModeAdapter {
            get {
                if (_appModeAdapter == null) {
                    _appModeAdapter = SingletonBehaviour<ForceBandAppModeAdapterBehaviour>.Instance;
                }
                return _appModeAdapter;
            }
        }

        private void Start() {
            AppModeAdapter.ReadAudioVolume();
        }
    }
}
