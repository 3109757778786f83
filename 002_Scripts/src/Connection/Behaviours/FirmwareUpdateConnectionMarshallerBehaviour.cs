using System;
using Utilities;
using UnityEngine;
using Connection;
using Firmware;

namespace Connection.Behaviours
{
    /// <summary>
    /// Concrete behaviour that marshals a disconnect event over firmware update
    /// </summary>
    public class FirmwareUpdateConnectionMarshallerBehaviour : MonoBehaviour, IFirmwareUpdateConnectionMarshaller, ICleanable
    {
        /// <summary>
        /// Event thrown when firmware updater throws a disconnect 
        /// </summary>
        public event EventHandler<System.EventArgs> DisconnectOccurred;

        /// <summary>
        /// Firmware update marshaller
        /// </summary>
        private IFirmwareUpdateConnectionMarshaller _firmwareMarshaller;

        /// <summary>
        /// Gets the <see cref="IFirmwareUpdater"/> that this object will monitor. The firmware updater object must properly
        /// implement the <see cref="IFirmwareUpdater.FirmwareDownloadFailed"/>
        /// </summary>
        /// <value>The firmware updater.</value>
        private IFirmwareUpdater FirmwareUpdater
        {
            get
            {
                // This is not cached, so each read returns whatever updater singleton exists at
                // that moment.
                return ForceBandFirmwareUpdaterBehaviour.Instance;
            }
        }

        /// <summary>
        /// Gets the adapter which will connect to the sytavan, if it's disconnected. 
        /// </summary>
        /// <value>The connection adapter.</value>
        private Scripts.Connection.IConnectionAdapter ConnectionAdapter
        {
            get

            {
                // This is also read on each access, but only the read made while building the
                // marshaller is used.
                return SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
            }
        }

        /// <summary>
        /// Gets the firmware marshaller object
        /// </summary>
        /// <value>The firmware marshaller.</value>
        private IFirmwareUpdateConnectionMarshaller FirmwareMarshaller
        {
            get
            {
                // The marshaller is built lazily and kept, so Awake, Cleanup and OnDestroy all
                // work on the same instance.
                if (_firmwareMarshaller == null)
                {
                    _firmwareMarshaller = new FirmwareUpdateConnectionMarshaller(FirmwareUpdater, ConnectionAdapter);
                }
                return _firmwareMarshaller;
            }
        }

        /// <summary>
        /// Awake this instance, subscribe to the DisconnectOccurred event
        /// </summary>
        private void Awake()
        {
            Debug.Log("FirmwareUpdateConnectionMarshallerBehaviour + Awake, base firmware marshaller: " + FirmwareMarshaller);
            // Reading FirmwareMarshaller here builds it from the singletons that exist when Awake
            // runs, and later reads return this same instance.
            FirmwareMarshaller.DisconnectOccurred += FirmwareMarshaller_DisconnectOccurred;
        }

        /// <summary>
        /// Firmwares the marshaller_ disconnect occurred.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void FirmwareMarshaller_DisconnectOccurred(object sender, System.EventArgs e)
        {
            // The event is re-raised with this behaviour as sender, so listeners never see the
            // inner marshaller.
            if (DisconnectOccurred != null)
                DisconnectOccurred(this, e);
        }

        /// <summary>
        /// Raises the destroy event and calls Cleanup to make sure events are unsubscribed
        /// </summary>
        private void OnDestroy()
        {
            // Checking the field rather than the property keeps OnDestroy from building a
            // marshaller only to clean it up.
            if (_firmwareMarshaller != null)
            {
                Cleanup();
                _firmwareMarshaller.DisconnectOccurred -= FirmwareMarshaller_DisconnectOccurred;
            }
        }

        /// <summary>
        /// This goes through the property, so a call before Awake first builds the marshaller.
        /// </summary>
        public void Cleanup()
        {
            FirmwareMarshaller.Cleanup();
        }
    }
}
