namespace AppFlow
{
    public enum ExpectedConnectionState
    {
        Disconnected,
        Connected,
        /// <summary>
        /// NoPreference places no demand on whether the band is connected.
        /// </summary>
        NoPreference,
        /// <summary>
        /// Initial is the state before anything has been expected.
        /// </summary>
        Initial
    }
}
