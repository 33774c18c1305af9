// Stand-in for the in-house framework (Tjt): loads GET api/application-configuration and keeps the answer.
using System.Globalization;
using Flurl.Http;
using Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;
using Tjt.AspNetCore.WebAssembly.Authorization;
using Tjt.AspNetCore.WebAssembly.Http.Client;

namespace Tjt.AspNetCore.Components.WebAssembly.ApplicationConfigurations;

/// <summary>
/// Keeps the last application configuration the server sent. Loading it also applies the server's current culture
/// and drops a stored token the server no longer accepts (it answers "not authenticated").
/// </summary>
public class WebAssemblyCachedApplicationConfigurationClient : ICachedApplicationConfigurationClient
{
    private readonly IHttpClientProxy _http;
    private readonly ITokenProvider _tokenProvider;
    private ApplicationConfigurationDto? _configuration;

    public WebAssemblyCachedApplicationConfigurationClient(IHttpClientProxy http, ITokenProvider tokenProvider)
    {
        _http          = http;
        _tokenProvider = tokenProvider;
    }

    /// <summary>The configuration loaded last (empty before the first load).</summary>
    public ApplicationConfigurationDto Get() => _configuration ?? new ApplicationConfigurationDto();

    public async Task<ApplicationConfigurationDto> GetAsync()
    {
        if (_configuration is null)
        {
            await InitializeAsync();
        }

        return _configuration!;
    }

    /// <summary>Loads the configuration again, with the current token.</summary>
    public async Task InitializeAsync()
    {
        var configuration = await _http.Request("application-configuration", "Api").GetJsonAsync<ApplicationConfigurationDto>();

        if (!configuration.CurrentUser.IsAuthenticated && !string.IsNullOrEmpty(await _tokenProvider.RequestAccessToken()))
        {
            await _tokenProvider.SetAccessToken(null);
        }

        if (configuration.Localization.CurrentCulture is { } language)
        {
            SetCulture(language.CultureName, language.UiCultureName);
        }

        _configuration = configuration;
    }

    private static void SetCulture(string cultureName, string uiCultureName)
    {
        try
        {
            var culture   = CultureInfo.GetCultureInfo(cultureName);
            var uiCulture = CultureInfo.GetCultureInfo(string.IsNullOrEmpty(uiCultureName) ? cultureName : uiCultureName);
            CultureInfo.DefaultThreadCurrentCulture   = CultureInfo.CurrentCulture   = culture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = uiCulture;
        }
        catch (CultureNotFoundException)
        {
        }
    }
}
