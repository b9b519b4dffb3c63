/// <summary>
/// Lists the states of the client's connection.
/// </summary>
public enum ConnectionState
{
    /// <summary>Offline or being disconnected. Value 0.</summary>
    Disconnected,
    /// <summary>Trying to connect. Value 1.</summary>
    Connecting,
    /// <summary>Is connected to master server or game server. Value 2.</summary>
    Connected,
    /// <summary>Better to call Disconnect, as transition and auto disconnect are not covered. Value 3.</summary>
    Disconnecting,
    /// <summary>Value 4.</summary>
    InitializingApplication
}
