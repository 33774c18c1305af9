// Stand-in for the in-house framework (Tjt): sign-in and sign-out as an observable.
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.AspNetCore.Components.Authorization;

namespace Tjt.AspNetCore.Components.WebAssembly.Security;

/// <summary>AuthenticationStateProvider helpers.</summary>
public static class AuthenticationStateProviderExtensions
{
    /// <summary>Emits the new authentication state task on each AuthenticationStateChanged.</summary>
    public static IObservable<Task<AuthenticationState>> StateChanged(this AuthenticationStateProvider provider)
        => Observable.Create<Task<AuthenticationState>>(observer =>
        {
            AuthenticationStateChangedHandler handler = observer.OnNext;
            provider.AuthenticationStateChanged += handler;
            return Disposable.Create(() => provider.AuthenticationStateChanged -= handler);
        });
}
