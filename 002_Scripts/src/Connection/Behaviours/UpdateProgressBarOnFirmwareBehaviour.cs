/*
 * Mirrors firmware update progress from the firmware updater singleton onto a UI slider. Handlers
 * for progress and completion are attached in Awake and detached in OnDestroy. Because the updater
 * is resolved lazily, OnDestroy can check the field and skip unsubscribing when it was never
 * resolved.
 */
using Attributes;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649
namespace Connection.Behaviours {
    public class UpdateProgressBarOnFirmwareBehaviour : MonoBehaviour {
        private Firmware.IFirmwareUpdater _firmwareUpdateBehaviour;
        [SerializeField, Require]
        private Slider _slider;

        private Firmware.IFirmwareUpdater FirmwareUpdater {
            get {
                if(_firmwareUpdateBehaviour == null) {
                    _firmwareUpdateBehaviour = SingletonBehaviour<ForceBandFirmwareUpdaterBehaviour>.Instance;
                }
                return _firmwareUpdateBehaviour;
            }
        }

        private void Awake() {
            FirmwareUpdater.FirmwareUpdateProgressChanged += ForcebandFirmwareUpdateBehaviour_FirmwareUpdateProgressChanged;
            FirmwareUpdater.FirmwareUpdateComplete += ForcebandFirmwareUpdateBehaviour_FirmwareUpdateComplete;
        }

        private void OnDestroy() {
            if(_firmwareUpdateBehaviour != null) {
                _firmwareUpdateBehaviour.FirmwareUpdateProgressChanged -= ForcebandFirmwareUpdateBehaviour_FirmwareUpdateProgressChanged;
                _firmwareUpdateBehaviour.FirmwareUpdateComplete -= ForcebandFirmwareUpdateBehaviour_FirmwareUpdateComplete;
            }
        }

        /// <summary>
        /// Completion writes 100 directly. The slider's maximum must therefore be 100 for
        /// completion to show a full bar, since Slider clamps its value to its range.
        /// </summary>
        private void ForcebandFirmwareUpdateBehaviour_FirmwareUpdateComplete(object sender, System.EventArgs e) {
            _slider.value = 100.0f;
        }

        private void ForcebandFirmwareUpdateBehaviour_FirmwareUpdateProgressChanged(object sender, Firmware.FirmwareUpdateProgressChangedEventArgs e) {
            // Progress is copied unscaled: newProgress 42 sets the slider to 42. Values outside
            // the slider's range are clamped by the Slider.
            _slider.value = (float)e.newProgress;
        }
    }
}
