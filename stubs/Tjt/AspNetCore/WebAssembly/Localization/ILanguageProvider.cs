// Stand-in for the in-house framework (Tjt): the languages the site offers.
using Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;

namespace Tjt.AspNetCore.WebAssembly.Localization;

/// <summary>The offered languages and the current one, from the application configuration.</summary>
public interface ILanguageProvider
{
    Task<IReadOnlyList<LanguageDto>> GetLanguagesAsync();

    Task<LanguageDto?> GetCurrentLanguageAsync();
}

/// <summary>Reads the localization part of the application configuration.</summary>
public class LanguageProvider : ILanguageProvider
{
    private readonly ICachedApplicationConfigurationClient _configurationClient;

    public LanguageProvider(ICachedApplicationConfigurationClient configurationClient) => _configurationClient = configurationClient;

    public async Task<IReadOnlyList<LanguageDto>> GetLanguagesAsync() => (await _configurationClient.GetAsync()).Localization.Languages;

    public async Task<LanguageDto?> GetCurrentLanguageAsync() => (await _configurationClient.GetAsync()).Localization.CurrentCulture;
}
