namespace Connection
{
    /// <summary>
    /// NotYetInitialized is zero, so it is the default value.
    /// </summary>
    public enum PeerConnectionState
    {
        // offline or in transition
        NotYetInitialized,
        Disconnected,
        Scanning,
        Connecting,
        Reconnecting,
        // online
        Connected,
        Disconnecting
    }
}
