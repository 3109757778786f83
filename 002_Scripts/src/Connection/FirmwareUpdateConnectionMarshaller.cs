/*
 * Sits between the firmware updater and the connection adapter, subscribing to both in the
 * constructor and detaching in Cleanup. Each accidental disconnect from the adapter is raised
 * again as DisconnectOccurred, and each ToyCorrupted report restarts the firmware update. A
 * completion report from the updater only sets a flag.
 */
using Firmware;
using Scripts.Connection;
using Utilities;
using System;
using UnityEngine;

#pragma warning disable 0067

namespace Connection
{
    /// <summary>
    /// Provides an event when a disconnect occurring during a firmware update is detected. Also, restarts the firmware update when the band reports a corrupted main app.
    /// </summary>
    public class FirmwareUpdateConnectionMarshaller : IFirmwareUpdateConnectionMarshaller, ICleanable
    {
        private IFirmwareUpdater _firmwareUpdater;
        private IConnectionAdapter _connectionAdapter;

        /// <summary>
        /// Set on each accidental disconnect and never cleared by this class.
        /// </summary>
        private bool _disconnectedDuringUpdate;
        /// <summary>
        /// Becomes true when the updater reports completion and stays true afterwards.
        /// </summary>
        private bool _updateComplete;

        public FirmwareUpdateConnectionMarshaller(IFirmwareUpdater firmwareUpdater, IConnectionAdapter connectionAdapter)
        {
            _firmwareUpdater = firmwareUpdater;
            _firmwareUpdater.FirmwareUpdateComplete += FirmwareUpdater_FirmwareUpdateComplete;

            _connectionAdapter = connectionAdapter;
            _connectionAdapter.AccidentalDisconnect += ConnectionAdapter_AccidentalDisconnect;
            _connectionAdapter.ToyCorrupted += ConnectionAdapter_ToyCorrupted;
        }

        public event EventHandler<EventArgs> DisconnectOccurred;

        private void FirmwareUpdater_FirmwareUpdateComplete(object sender, EventArgs e)
        {
            _updateComplete = true;
        }

        private void ConnectionAdapter_AccidentalDisconnect(object sender, EventArgs e)
        {
            _disconnectedDuringUpdate = true;
            // Raised for every accidental disconnect the adapter reports; whether an update is
            // running is not checked here.
            SendDisconnectOccurredEvent();
        }

        private void ConnectionAdapter_ToyCorrupted(object sender, EventArgs e)
        {
        	// A band that connects with a corrupted main app is reported through ToyCorrupted, and
        	// every such report restarts the whole firmware update.
        	Debug.Log("FirmwareUpdateConnectionMarshaller + Reconnected on dc during update, restarting firmware update");
        	_firmwareUpdater.StartFirmwareUpdate();
        }

        private void SendDisconnectOccurredEvent()
        {
            Debug.Log("FirmwareUpdateConnectionMarshaller + Disconnect occurred during update");
            if(DisconnectOccurred != null)
            {
                // The sender is this marshaller and the arguments carry no data, so listeners
                // learn only that a disconnect happened.
                DisconnectOccurred(this, EventArgs.Empty);
            }
        }

        public void Cleanup()
        {
            // Each source is null-checked separately, so Cleanup still detaches from one even if
            // the other reference is missing.
            if(_firmwareUpdater != null)
            {
                _firmwareUpdater.FirmwareUpdateComplete -= FirmwareUpdater_FirmwareUpdateComplete;
            }

            if(_connectionAdapter != null)
            {
                _connectionAdapter.AccidentalDisconnect -= ConnectionAdapter_AccidentalDisconnect;
                _connectionAdapter.ToyCorrupted -= ConnectionAdapter_ToyCorrupted;
            }
        }
    }
}
