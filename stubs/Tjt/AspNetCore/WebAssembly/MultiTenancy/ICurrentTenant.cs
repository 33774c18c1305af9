// Stand-in for the in-house framework (Tjt): the site (tenant) the client runs for.
using Tjt.AspNetCore.Components.WebAssembly.ApplicationConfigurations;

namespace Tjt.AspNetCore.WebAssembly.MultiTenancy;

/// <summary>The current tenant: its name and values such as "Title" and "Description".</summary>
public interface ICurrentTenant
{
    string Name { get; }

    IDictionary<string, string> Values { get; }
}

/// <summary>Reads the tenant of the loaded application configuration.</summary>
public class CurrentTenant : ICurrentTenant
{
    private readonly WebAssemblyCachedApplicationConfigurationClient _configurationClient;

    public CurrentTenant(WebAssemblyCachedApplicationConfigurationClient configurationClient) => _configurationClient = configurationClient;

    public string Name => _configurationClient.Get().CurrentTenant.Name ?? string.Empty;

    public IDictionary<string, string> Values => _configurationClient.Get().CurrentTenant.Values;
}
