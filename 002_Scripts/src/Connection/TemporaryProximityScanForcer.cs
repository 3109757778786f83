/*
 * Turns the filter provider's proximity filter on when ForceProximityScan is called, and turns it
 * off when the connection adapter next reports Connected. The two methods share only that
 * ForceProximityFilter flag, so the force lasts from a request until the next Connected event. A
 * Connected event with no request pending just leaves the flag false. Cleanup detaches the
 * connection handler.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using Debug = UnityEngine.Debug;

namespace Connection
{
    /// <summary>
    /// Forces a proximity scan after a connection has been established for the first proximity scan.
    /// </summary>
    public class TemporaryProximityScanForcer : IProximityScanForcer
    {
        private IScannerFilterProvider _filterProvider;
        private IConnectionAdapter _connectionAdapter;

        public TemporaryProximityScanForcer(IScannerFilterProvider filterProvider, IConnectionAdapter connectionAdapter)
        {
            _filterProvider = filterProvider;
            _connectionAdapter = connectionAdapter;
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
        }

        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            if (e.ConnectionState == ConnectionState.Connected)
            {
                _filterProvider.ForceProximityFilter = false;
            }
        }

        public void ForceProximityScan()
        {
            _filterProvider.ForceProximityFilter = true;
        }

        public void Cleanup()
        {
            if (_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
