// Stand-in for the in-house framework (Tjt): a component that reacts to sign-in and sign-out.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Logging;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>Calls <see cref="AuthenticationChanged"/> once the new state is known after each sign-in or sign-out.</summary>
public abstract class BaseAuthenticationStateChangedComponent : BaseDomComponent
{
    [Inject]
    private AuthenticationStateProvider TjtAuthenticationStateProvider { get; set; } = null!;

    /// <summary>Re-renders unless overridden.</summary>
    protected virtual Task AuthenticationChanged() => InvokeStateHasChanged();

    protected override void OnInitialized()
    {
        TjtAuthenticationStateProvider.AuthenticationStateChanged += OnAuthenticationStateChanged;
        base.OnInitialized();
    }

    private async void OnAuthenticationStateChanged(Task<AuthenticationState> task)
    {
        try
        {
            await task;
            await InvokeAsync(AuthenticationChanged);
        }
        catch (Exception e)
        {
            Logger.LogingException(e);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            TjtAuthenticationStateProvider.AuthenticationStateChanged -= OnAuthenticationStateChanged;
        }

        base.Dispose(disposing);
    }
}
