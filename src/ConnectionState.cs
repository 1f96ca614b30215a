/// <summary>
/// Available connection states for the high-level connection management.
/// 
/// </summary>
public enum ConnectionState
{
    /// <summary>Not running. Initialized with defaults, ready to connect to a server.</summary>
    Disconnected,

    /// <summary>Currently trying to connect to the server. Should arrive in connected or (initialized) disconnected state.</summary>
    Connecting,

    /// <summary>Connected to a server. Depending on the client's setup (ConnectInUpdate), UDP datagrams can come in.</summary>
    Connected,

    /// <summary>If enough time passed, a TCP disconnect can be issued.</summary>
    Disconnecting,

    /// <summary>Initializes the application and resets states after a disconnect. Will be in Disconnected state afterwards.</summary>
    InitializingApplication
}
