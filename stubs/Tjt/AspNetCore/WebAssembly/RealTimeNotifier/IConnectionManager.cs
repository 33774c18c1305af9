// Stand-in for the in-house framework (Tjt): a real-time connection to a SignalR hub.
using Microsoft.AspNetCore.SignalR.Client;

namespace Tjt.AspNetCore.WebAssembly.RealTimeNotifier;

/// <summary>Opens and closes a hub connection.</summary>
public interface IConnectionManager
{
    Task Connect();

    Task Disconnect();
}

/// <summary>Builds hub connections.</summary>
public interface IConnectionManagerFactory
{
    /// <param name="accessTokenFactory">Asked for the bearer token on each connection attempt.</param>
    IConnectionManager Build(string url, Func<Task<string>> accessTokenFactory);
}

/// <summary>Connections over the SignalR client, reconnecting automatically.</summary>
public class ConnectionManagerFactory : IConnectionManagerFactory
{
    public IConnectionManager Build(string url, Func<Task<string>> accessTokenFactory)
        => new ConnectionManager(new HubConnectionBuilder()
            .WithUrl(url, options => options.AccessTokenProvider = async () => await accessTokenFactory())
            .WithAutomaticReconnect()
            .Build());

    private sealed class ConnectionManager(HubConnection connection) : IConnectionManager
    {
        public Task Connect() => connection.State == HubConnectionState.Disconnected ? connection.StartAsync() : Task.CompletedTask;

        public Task Disconnect() => connection.StopAsync();
    }
}
