using System;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Models;
using Tjt.AspNetCore.Components.WebAssembly.ApplicationConfigurations;
using Tjt.AspNetCore.WebAssembly.Location;

namespace Peldevio.Gambling.Public.Themes.Basic.Helpers;

/// <summary>
/// Builds the links of CMS pages and posts, and the addresses of CMS media on the CDN.
/// </summary>
public class UrlHelper
{
    private readonly INavigationState _navigation;
    private readonly WebAssemblyCachedApplicationConfigurationClient _configuration;

    public UrlHelper(INavigationState navigation, WebAssemblyCachedApplicationConfigurationClient configuration)
    {
        _navigation = navigation;
        _configuration = configuration;
    }

    public string Url(string url) => url ?? string.Empty;

    public string Url(RoutedContentBaseDto? page) => page?.Permalink ?? string.Empty;

    public string Url(PageFieldDto? field) => Url(field?.Page);

    public string Url(PostInfoDto? post) => post?.Permalink ?? string.Empty;

    /// <summary>
    /// A navigation entry leads to its slug below its route, e.g. "/about" and "terms" give "/about/terms".
    /// </summary>
    public string Url(PageListDto page)
        => string.IsNullOrEmpty(page.Route) ? page.Slug : $"{page.Route.TrimEnd('/')}/{page.Slug}";

    /// <summary>
    /// True for an absolute address on another host than the site's.
    /// </summary>
    public bool IsExternalLink(string url)
        => Uri.TryCreate(url, UriKind.Absolute, out var uri)
           && !string.Equals(uri.Host, _navigation.CurrentUrl.Host, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// A media address relative to the CDN (the CdnUrl setting) is made absolute; an absolute one is kept.
    /// </summary>
    public string ToImageUrl(string publicUrl)
    {
        if (string.IsNullOrEmpty(publicUrl) || Uri.IsWellFormedUriString(publicUrl, UriKind.Absolute))
        {
            return publicUrl;
        }

        var cdnUrl = _configuration.Get()?.Setting.Values.GetValueOrDefault("CdnUrl");

        return string.IsNullOrEmpty(cdnUrl) ? publicUrl : $"{cdnUrl.TrimEnd('/')}/{publicUrl.TrimStart('/')}";
    }
}
