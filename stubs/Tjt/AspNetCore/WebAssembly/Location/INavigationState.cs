// Stand-in for the in-house framework (Tjt): navigation over Blazor's NavigationManager, with Flurl URLs.
using Flurl;
using Microsoft.AspNetCore.Components.Routing;

namespace Tjt.AspNetCore.WebAssembly.Location;

/// <summary>The current address and navigation.</summary>
public interface INavigationState
{
    /// <summary>A new copy of the current absolute URL on each read.</summary>
    Url CurrentUrl { get; }

    /// <summary>Emits the new URL after each navigation.</summary>
    IObservable<Url> Location { get; }

    void NavigateTo(string uri, bool forceLoad = false, bool replace = false);

    void NavigateToHome();

    /// <summary>Reloads the page from the server.</summary>
    void Reload();

    Uri ToAbsoluteUri(string relativeUri);

    IDisposable RegisterLocationChangingHandler(Func<LocationChangingContext, ValueTask> handler);

    /// <summary>A query parameter of the current URL; setting its Value rewrites the address (null removes it).</summary>
    NavigationQueryProperty<T> QueryProperty<T>(string name);
}
