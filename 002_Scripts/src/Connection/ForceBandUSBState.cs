/*
 * USB connection state of the band, with Unknown as the zero default.
 */
namespace Connection
{
    public enum ForceBandUSBState
    {
        Unknown,
        Connected,
        Disconnected
    }
}
