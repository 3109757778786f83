using System;

namespace Connection
{
    /// <summary>
    /// Extension of System.EventArgs that only contains the current volume
    /// of the Force Band (number from 0 to 255).
    /// </summary>
    public class AudioVolumeReceivedEventArgs : EventArgs {

        //Instance Variables
        private byte _volume;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="volume">Current volume of the Force Band (number from 0 to 255).</param>
        public AudioVolumeReceivedEventArgs(byte volume) {
            _volume = volume; 
        }

        /// <summary>
        /// Public Properties
        /// </summary>

        /// <summary>
        /// The current Volume of the Force Band (number from 0 to 255).
        /// </summary>
        public byte Volume
        {
            get { return _volume; }
        }
    }

}
