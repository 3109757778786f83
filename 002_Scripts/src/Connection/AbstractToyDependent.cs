using Scripts.Connection;
using Sytavan;
using Utilities;

namespace Connection
{
    /// <summary>
    /// Base class for objects that require the toy. This is necessary
    /// so that eventhandling is standardized, and also because the
    /// pattern used in the AbstractForceBandAdapter is cumbersome and
    /// unnecessary in this context.
    /// </summary>
    public abstract class AbstractToyDependent : ICleanable
    {
        /// <summary>
        /// Subclasses use ForceBand; the band is cached and refreshed each time the adapter reports
        /// a connect.
        /// </summary>
        private IConnectionAdapter _connectionAdapter;
        private ForceBandToy _forceBand;

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection.AbstractToyDependent"/> class.
        /// </summary>
        /// <param name="connectionAdapter">Connection adapter.</param>
        public AbstractToyDependent(IConnectionAdapter connectionAdapter)
        {
            _connectionAdapter = connectionAdapter;
            // The band is captured at once if already connected; otherwise it comes from a later
            // event or the getter.
            if (_connectionAdapter.ConnectionState == Scripts.Connection.ConnectionState.Connected)
            {
                _forceBand = _connectionAdapter.ForceBandToy;
            }
            _connectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
        }

        protected ForceBandToy ForceBand
        {
            get
            {
                // While the cache is null the adapter is asked again on each read, so a band that
                // appears later is still found.
                if(_forceBand == null)
                {
                    _forceBand = _connectionAdapter.ForceBandToy;
                }
                return _forceBand;
            }
        }

        private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
        {
            // Only connects update the cache; a disconnect leaves the old band cached.
            if(e.ConnectionState == ConnectionState.Connected)
            {
                _forceBand = _connectionAdapter.ForceBandToy;
            }
        }

        /// <summary>
        /// Removes the state-change subscription. Subclasses overriding this should call it too.
        /// </summary>
        public virtual void Cleanup()
        {
            if(_connectionAdapter != null)
            {
                _connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
            }
        }
    }
}
