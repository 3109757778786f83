/*
 * Requests the firmware version once, in Start, from the info provider assigned in the inspector.
 */
using UnityEngine;

namespace Connection.Behaviours {
    public class RequestFirmwareVersionOnStartBehaviour : MonoBehaviour {
        [Attributes.Require, SerializeField]
        private ForceBandInfoProviderBehaviour _infoProvider;

        private void Start() {
            _infoProvider.RequestFirmwareVersion();
        }
    }
}
