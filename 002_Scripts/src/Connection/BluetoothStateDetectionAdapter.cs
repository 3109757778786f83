/*
 * Tracks the Bluetooth state that arrives through the native bridge. RequestBluetoothState asks
 * the bridge to read the state, and bridge messages named getbthstate are picked up and their
 * state entry mapped to On or Off. A mapped value that differs from the stored one raises
 * BluetoothStateChanged, and every mapped message raises BluetoothStateReceived. Cleanup detaches
 * from the static bridge event, which otherwise keeps this instance referenced.
 */
using UnityEngine;
using System;
using Utilities;
using Sytavan.Bridge;

#pragma warning disable 0067

namespace Connection
{
    public class BluetoothStateDetectionAdapter : IBluetoothStateDetectionAdapter, ICleanable
    {
        public BluetoothStateDetectionAdapter()
        {
            NativeBridge.ReceivedSistr += NativeBridge_ReceivedSistr;
        }

        public event EventHandler<BluetoothStateChangedEventArgs> BluetoothStateChanged;
        public event EventHandler<BluetoothStateChangedEventArgs> BluetoothStateReceived;

        /// <summary>
        /// Starts at the enum's default value, so a first message that maps to that value raises
        /// only BluetoothStateReceived.
        /// </summary>
        private BluetoothState _currentState;
        public BluetoothState CurrentState
        {
            get
            {
                return _currentState;
            }
        }

        public void RequestBluetoothState()
        {
            Debug.Log("BluetoothStateDetectionAdapter + Requesting bluetooth state");
            NativeBridge.ReadBluetoothState();
        }

        private void NativeBridge_ReceivedSistr(object sender, ReceivedSistrEventArgs e)
        {
            if(e.Sistr.Name == "getbthstate" && e.Sistr.DataDictionary.ContainsKey("state"))
            {
                string stateString = e.Sistr.DataDictionary["state"];
                Debug.Log("BluetoothStateDetectionAdapter + Current bluetooth state from sdk: " + stateString);
                BluetoothState newState;
                switch (stateString)
                {
                    case "on":
                        newState = BluetoothState.On;
                        break;
                    case "off":
                    // Any state text other than on, including an unexpected one, is treated as
                    // Off.
                    default:
                        newState = BluetoothState.Off;
                        break;
                }

                // The change event fires before _currentState is updated, so a handler that reads
                // CurrentState still sees the previous state.
                if(newState != _currentState)
                {
                    SendBluetoothStateChangedEvent(newState);
                    _currentState = newState;
                }

                // Raised for every recognised message, including repeats of the current state.
                SendBluetoothStateReceivedEvent(newState);
            }
        }

        private void SendBluetoothStateChangedEvent(BluetoothState newState)
        {
            if(BluetoothStateChanged != null)
            {
                BluetoothStateChanged(this, new BluetoothStateChangedEventArgs(newState));
            }
        }

        private void SendBluetoothStateReceivedEvent(BluetoothState state)
        {
            if(BluetoothStateReceived != null)
            {
                BluetoothStateReceived(this, new BluetoothStateChangedEventArgs(state));
            }
        }

        public void Cleanup()
        {
            NativeBridge.ReceivedSistr -= NativeBridge_ReceivedSistr;
        }
    }
}
