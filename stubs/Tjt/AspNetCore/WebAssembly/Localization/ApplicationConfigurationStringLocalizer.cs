// Stand-in for the in-house framework (Tjt): texts from the application configuration, by resource name.
using System.Globalization;
using Microsoft.Extensions.Localization;
using Tjt.AspNetCore.Components.WebAssembly.ApplicationConfigurations;

namespace Tjt.AspNetCore.WebAssembly.Localization;

/// <summary>
/// Reads the texts of one resource ("Default", "Common", "ValidationResource"...) from the loaded application
/// configuration. A key the server did not send shows the key itself.
/// </summary>
public class ApplicationConfigurationStringLocalizer : IStringLocalizer
{
    private readonly WebAssemblyCachedApplicationConfigurationClient _configurationClient;
    private readonly string _resourceName;

    public ApplicationConfigurationStringLocalizer(WebAssemblyCachedApplicationConfigurationClient configurationClient, string resourceName)
    {
        _configurationClient = configurationClient;
        _resourceName        = resourceName;
    }

    public LocalizedString this[string name]
        => Texts.TryGetValue(name, out var value) ? new LocalizedString(name, value) : new LocalizedString(name, name, resourceNotFound: true);

    public LocalizedString this[string name, params object[] arguments]
    {
        get
        {
            var text = this[name];
            return new LocalizedString(name, string.Format(CultureInfo.CurrentCulture, text.Value, arguments), text.ResourceNotFound);
        }
    }

    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => Texts.Select(t => new LocalizedString(t.Key, t.Value));

    private Dictionary<string, string> Texts
        => _configurationClient.Get().Localization.Values.GetValueOrDefault(_resourceName) ?? new Dictionary<string, string>();
}

/// <summary>Creates a localizer per resource name (a type gives its own name).</summary>
public class ApplicationConfigurationStringLocalizerFactory : IStringLocalizerFactory
{
    private readonly WebAssemblyCachedApplicationConfigurationClient _configurationClient;

    public ApplicationConfigurationStringLocalizerFactory(WebAssemblyCachedApplicationConfigurationClient configurationClient)
        => _configurationClient = configurationClient;

    public IStringLocalizer Create(Type resourceSource) => Create(resourceSource.Name, string.Empty);

    public IStringLocalizer Create(string baseName, string location) => new ApplicationConfigurationStringLocalizer(_configurationClient, baseName);
}
