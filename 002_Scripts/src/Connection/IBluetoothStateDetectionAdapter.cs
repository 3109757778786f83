/*
 * Bluetooth power state with a current value, a request method, and two events of the same
 * argument type that tell changes apart from received reports.
 */
using System;
using Utilities;

namespace Connection
{
    public interface IBluetoothStateDetectionAdapter : ICleanable
    {
        event EventHandler<BluetoothStateChangedEventArgs> BluetoothStateChanged;

        event EventHandler<BluetoothStateChangedEventArgs> BluetoothStateReceived;

        BluetoothState CurrentState { get; }

        void RequestBluetoothState();
    }
}
