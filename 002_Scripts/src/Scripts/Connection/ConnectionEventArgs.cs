namespace Scripts.Connection
{
    /// <summary>
    /// Carries the connection state that the toy has changed to.
    /// </summary>
    public class ConnectionEventArgs : System.EventArgs
    {
        /// <summary>
        /// The new connection state
        /// </summary>
        public ConnectionState ConnectionState;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConnectionEventArgs() { }
    }
}
