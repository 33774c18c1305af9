// Stand-in for the in-house framework (Tjt): the state of a real-time connection.
namespace Tjt.AspNetCore.WebAssembly.RealTimeNotifier.Transport;

/// <summary>A connection's state.</summary>
public class ConnectionInfo
{
    public ConnectionStatus ConnectionStatus { get; set; }
}

/// <summary>The states a real-time connection goes through.</summary>
public enum ConnectionStatus
{
    Preparing,
    Connecting,
    Connected,
    Opened,
    Reconnecting,
    Closed,
}
