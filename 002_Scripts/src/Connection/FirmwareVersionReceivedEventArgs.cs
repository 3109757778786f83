using System;

namespace Connection
{
    /// <summary>
    /// Extension of System.EventArgs that only contains the firmware version (as a string)
    /// </summary>
    public class FirmwareVersionReceivedEventArgs : EventArgs {

        //Instance Variables
        private string _firmwareVersion;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="firmwareVersion">Current firmware version of the Force Band (as a string).</param>
        public FirmwareVersionReceivedEventArgs(string firmwareVersion) {
            _firmwareVersion = firmwareVersion; 
        }

        /// <summary>
        /// Public Properties
        /// </summary>

        /// <summary>
        /// Returns the current firmware version of the Force Band (as a string)
        /// </summary>
        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
        }
    }

}
