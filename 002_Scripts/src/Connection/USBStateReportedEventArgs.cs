using System;

namespace Connection
{
    /// <summary>
    /// Represents the usb state that the battery reports.
    /// </summary>
    public class USBStateReportedEventArgs : EventArgs
    {
        
        /// <summary>
        /// Instance Variables
        /// </summary>
        private ForceBandUSBState _newState;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="usbState">The state that the usb is in on the battery.</param>
        public USBStateReportedEventArgs (ForceBandUSBState usbState)
        {
            _newState = usbState;
        }

        /// <summary>
        /// The USB State that was reported.
        /// </summary>
        public ForceBandUSBState USBState
        {
            get { return _newState; }
        }
    }
}
