// Stand-in for the in-house framework (Tjt): the configured remote services (RemoteServices:{Name}:BaseUrl).
using Microsoft.Extensions.Configuration;

namespace Tjt.AspNetCore.WebAssembly.Http.Client;

/// <summary>Reads a remote service's configuration by name.</summary>
public interface IServerUrlProvider
{
    RemoteServiceConfiguration GetConfiguration(string name);
}

/// <summary>One remote service; BaseUrl may be relative to the page's origin.</summary>
public class RemoteServiceConfiguration
{
    public string BaseUrl { get; set; } = string.Empty;
}

/// <summary>Takes RemoteServices:{name}:BaseUrl, else RemoteServices:Default:BaseUrl, else "" (the host base address).</summary>
public class ServerUrlProvider : IServerUrlProvider
{
    private readonly IConfiguration _configuration;

    public ServerUrlProvider(IConfiguration configuration) => _configuration = configuration;

    public RemoteServiceConfiguration GetConfiguration(string name) => new()
    {
        BaseUrl = _configuration[$"RemoteServices:{name}:BaseUrl"] ?? _configuration["RemoteServices:Default:BaseUrl"] ?? string.Empty,
    };
}
