/*
 * Reports through the monitor base class when a firmware update completes, listening to the
 * firmware updater singleton from Start.
 */
using System;
using Firmware;
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.Events;

namespace Connection.Behaviours {
    public class ReportOnFirmwareCompletedBehaviour : AbstractMonitorBehaviour {
        private IFirmwareUpdater _firmwareUpdater;

        private void Start() {
            if(_firmwareUpdater == null) {
                _firmwareUpdater = ForceBandFirmwareUpdaterBehaviour.Instance;
            }
            _firmwareUpdater.FirmwareUpdateComplete += FirmwareUpdater_FirmwareUpdateComplete;
        }

        private void OnDestroy() {
            // Null when Start never ran, in which case there is nothing to detach.
            if(_firmwareUpdater != null) {
                _firmwareUpdater.FirmwareUpdateComplete -= FirmwareUpdater_FirmwareUpdateComplete;
            }
        }

        /// <summary>
        /// The updater's event args are dropped; the report always carries EventArgs.Empty.
        /// </summary>
        private void FirmwareUpdater_FirmwareUpdateComplete(object sender, EventArgs e) {
            OnReported(EventArgs.Empty);
        }
    }
}
