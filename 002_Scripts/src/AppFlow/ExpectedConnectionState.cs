namespace AppFlow
{
    public enum ExpectedConnectionState
    {
        Disconnected,
        Connected,
        /// <summary>
        /// NoPreference places no demand on whether the band is connected.
        /// </summary>
        NoPreference
    }
}
