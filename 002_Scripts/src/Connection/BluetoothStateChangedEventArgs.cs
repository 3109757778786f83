using System;

namespace Connection
{
    /// <summary>
    /// Arguments that are passed from the delegated bluetooth device when 
    /// a state change occurs.  The represented data is the
    /// new state that the device is in.
    /// </summary>
    public class BluetoothStateChangedEventArgs : EventArgs
    {

        //Instance Variables
        private BluetoothState _newState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newState">The BluetoothState of the device that this argument wraps.</param>
        public BluetoothStateChangedEventArgs(BluetoothState newState)
        {
            _newState = newState;
        }

        /// <summary>
        /// Public Properties
        /// </summary>

        /// <summary>
        /// Gets the new state of the bluetooth device that contains the BluetoothState
        /// enum that it is now in.
        /// </summary>
        public BluetoothState NewState
        {
            get { return _newState; }
        }
    }
}
