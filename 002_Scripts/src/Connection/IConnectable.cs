/*
 * Connection lifecycle contract covering connect, disconnect, reconnect, stopping a scan and
 * cleanup.
 */
namespace Connection
{
    public interface IConnectable
    {
        void Connect();

        void Disconnect();

        void Reconnect();

        void StopScanning();

        void Cleanup();
    }
}
