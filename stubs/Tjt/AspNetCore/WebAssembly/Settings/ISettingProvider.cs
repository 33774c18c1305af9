// Stand-in for the in-house framework (Tjt): settings sent with the application configuration.
using Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;

namespace Tjt.AspNetCore.WebAssembly.Settings;

/// <summary>Setting values by name (CdnUrl, Logo, GoogleAnalyticsEnabled...).</summary>
public interface ISettingProvider
{
    Task<string?> GetOrNullAsync(string name);

    /// <summary>True when the value is "true" (any case).</summary>
    Task<bool> IsTrueAsync(string name);

    /// <summary>True when the value is not empty.</summary>
    Task<bool> HasValueAsync(string name);
}

/// <summary>Reads the settings of the application configuration.</summary>
public class SettingProvider : ISettingProvider
{
    private readonly ICachedApplicationConfigurationClient _configurationClient;

    public SettingProvider(ICachedApplicationConfigurationClient configurationClient) => _configurationClient = configurationClient;

    public async Task<string?> GetOrNullAsync(string name)
        => (await _configurationClient.GetAsync()).Setting.Values.GetValueOrDefault(name);

    public async Task<bool> IsTrueAsync(string name) => bool.TryParse(await GetOrNullAsync(name), out var value) && value;

    public async Task<bool> HasValueAsync(string name) => !string.IsNullOrEmpty(await GetOrNullAsync(name));
}
