using System.Net;
using System.Net.Sockets;

namespace Tests.Services
{
    internal static class Net
    {
        /// <summary>A URL on this machine where nothing listens, so a request to it fails at once.</summary>
        public static string ClosedUrl()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }
    }
}
