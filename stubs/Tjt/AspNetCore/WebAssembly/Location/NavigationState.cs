// Stand-in for the in-house framework (Tjt): INavigationState over NavigationManager.
using System.Reactive.Linq;
using Flurl;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace Tjt.AspNetCore.WebAssembly.Location;

/// <summary>Navigation through Blazor's NavigationManager.</summary>
public class NavigationState : INavigationState
{
    private readonly NavigationManager _navigationManager;

    public NavigationState(NavigationManager navigationManager)
    {
        _navigationManager = navigationManager;
        Location = Observable.FromEventPattern<LocationChangedEventArgs>(
                h => _navigationManager.LocationChanged += h,
                h => _navigationManager.LocationChanged -= h)
            .Select(e => new Url(e.EventArgs.Location));
    }

    public Url CurrentUrl => new(_navigationManager.Uri);

    public IObservable<Url> Location { get; }

    public void NavigateTo(string uri, bool forceLoad = false, bool replace = false)
        => _navigationManager.NavigateTo(uri, new NavigationOptions { ForceLoad = forceLoad, ReplaceHistoryEntry = replace });

    public void NavigateToHome() => _navigationManager.NavigateTo(_navigationManager.BaseUri);

    public void Reload() => _navigationManager.Refresh(forceReload: true);

    public Uri ToAbsoluteUri(string relativeUri) => _navigationManager.ToAbsoluteUri(relativeUri);

    public IDisposable RegisterLocationChangingHandler(Func<LocationChangingContext, ValueTask> handler)
        => _navigationManager.RegisterLocationChangingHandler(handler);

    public NavigationQueryProperty<T> QueryProperty<T>(string name) => new(this, name);
}
