// Stand-in for the in-house framework (Tjt): the application's root address.
using Microsoft.AspNetCore.Components;

namespace Tjt.AspNetCore.Components.Web.Navigation.Urls;

/// <summary>Gives the absolute root URL of the application.</summary>
public interface IAppUrlProvider
{
    string GetRootUrl();
}

/// <summary>The root URL is NavigationManager's base URI (e.g. "http://127.0.0.1:5000/").</summary>
public class AppUrlProvider : IAppUrlProvider
{
    private readonly NavigationManager _navigationManager;

    public AppUrlProvider(NavigationManager navigationManager) => _navigationManager = navigationManager;

    public string GetRootUrl() => _navigationManager.BaseUri;
}
