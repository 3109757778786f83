/*
 * Two-value Bluetooth power state, with Off as the zero default.
 */
namespace Connection
{
    public enum BluetoothState
    {
        Off,
        On
    }
}
