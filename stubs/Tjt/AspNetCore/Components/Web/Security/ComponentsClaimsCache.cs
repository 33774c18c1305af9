// Stand-in for the in-house framework (Tjt): the claims of the signed-in player as components see them.
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Tjt.AspNetCore.Components.WebAssembly.ApplicationConfigurations;

namespace Tjt.AspNetCore.Components.Web.Security;

/// <summary>
/// The current principal, kept up to date from AuthenticationStateProvider. <see cref="InitializeAsync"/> reloads the
/// application configuration (so a sign-in or sign-out the server has seen takes effect) and reads the principal again.
/// </summary>
public class ComponentsClaimsCache : IDisposable
{
    private readonly AuthenticationStateProvider _authenticationStateProvider;
    private readonly WebAssemblyCachedApplicationConfigurationClient _configurationClient;

    public ComponentsClaimsCache(AuthenticationStateProvider authenticationStateProvider,
        WebAssemblyCachedApplicationConfigurationClient configurationClient)
    {
        _authenticationStateProvider = authenticationStateProvider;
        _configurationClient         = configurationClient;
        _authenticationStateProvider.AuthenticationStateChanged += OnAuthenticationStateChanged;
    }

    public ClaimsPrincipal Principal { get; private set; } = new(new ClaimsIdentity());

    public async Task InitializeAsync()
    {
        await _configurationClient.InitializeAsync();
        Principal = (await _authenticationStateProvider.GetAuthenticationStateAsync()).User;
    }

    private async void OnAuthenticationStateChanged(Task<AuthenticationState> task) => Principal = (await task).User;

    public void Dispose() => _authenticationStateProvider.AuthenticationStateChanged -= OnAuthenticationStateChanged;
}
