/*
 * In Start, asks the firmware updater singleton to begin a firmware update. When no updater
 * instance is returned, it does nothing.
 */
using UnityEngine;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class StartFirmwareUpdateOnStartBehaviour : MonoBehaviour {

        private void Start() {
            ForceBandFirmwareUpdaterBehaviour _firmwareUpdateBehaviour = SingletonBehaviour<ForceBandFirmwareUpdaterBehaviour>.Instance;
            if(_firmwareUpdateBehaviour != null) {
                _firmwareUpdateBehaviour.StartFirmwareUpdate();
            }
        }
    }
}
