/*
 * Supplies the Blazor authentication state from a JWT held by the token provider, gated by the
 * cached application configuration. GetAuthenticationStateAsync reports an anonymous user unless
 * the configuration marks the current user as authenticated, and otherwise reads a principal that
 * is cached for five seconds. SetTokenAsync stores a new token, invalidates that cache, refreshes
 * the configuration when the token is non-empty and announces the recomputed state.
 */
using Tjt.AspNetCore.Components.WebAssembly.ApplicationConfigurations;
using Microsoft.AspNetCore.Components.Authorization;
using System.Extensions;
using System.Security.Claims;
using Tjt.AspNetCore.WebAssembly;
using Tjt.AspNetCore.WebAssembly.Authorization;
using Tjt.AspNetCore.WebAssembly.Security.Claims;

namespace Peldevio.Gambling.Public.Themes.Basic;

public class HostAuthenticationStateProvider : AuthenticationStateProvider, IHostAuthenticationStateProvider
{
    private ITokenProvider TokenProvider { get; }
    private readonly WebAssemblyCachedApplicationConfigurationClient _webAssemblyCached;

    /// <summary>
    /// Window during which GetPrincipalAsync reuses _cachedUser instead of reading and parsing the
    /// token again.
    /// </summary>
    private static readonly TimeSpan UserCacheRefreshInterval = TimeSpan.FromSeconds(5);

    private ClaimsPrincipal _cachedUser = new(new ClaimsIdentity());

    /// <summary>
    /// Starting at the Unix epoch puts the first check far outside the window, so the first
    /// GetPrincipalAsync call always parses the token.
    /// </summary>
    private DateTimeOffset _userLastCheck = DateTimeOffset.FromUnixTimeSeconds(0);

    public HostAuthenticationStateProvider(ITokenProvider tokenProvider,
        WebAssemblyCachedApplicationConfigurationClient webAssemblyCached)
    {
        TokenProvider = tokenProvider;
        _webAssemblyCached = webAssemblyCached;
    }

    public string? AccessToken { get; private set; }

    public Task<string> GetAccessTokenAsync()
    {
        // Reads the token from the cached configuration, not from AccessToken, and completes
        // synchronously.
        return Task.FromResult(_webAssemblyCached.Get().Auth.Token);
    }

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        return new AuthenticationState(await GetUser());
    }

    private async Task<ClaimsPrincipal> GetUser()
    {
        var configuration = await _webAssemblyCached.GetAsync();
        if (configuration.CurrentUser.IsAuthenticated == false)
        {
            return new ClaimsPrincipal(new ClaimsIdentity());
        }

        return await GetPrincipalAsync();
    }

    public async Task SetTokenAsync(string? token)
    {
        // Invalidating first makes the state computed below parse the new token rather than return
        // the previous user.
        ResetCache();

        AccessToken = token;
        // A null or empty token is stored too, so signing out drops the token the state is read from.
        await TokenProvider.SetAccessToken(AccessToken);
        if (!string.IsNullOrEmpty(AccessToken))
        {
            await _webAssemblyCached.InitializeAsync();
        }

        var userTask = GetAuthenticationStateAsync();
        await userTask;

        // The state task has already completed here, so subscribers receive the resolved
        // principal.
        NotifyAuthenticationStateChanged(userTask);
    }

    public void ResetCache()
    {
        // Backdating by two intervals puts the next check outside the window: now 12:00:00 gives
        // 11:59:50, whose window ended at 11:59:55.
        _userLastCheck = DateTimeOffset.Now - UserCacheRefreshInterval * 2;
    }

    public async Task<ClaimsPrincipal> GetPrincipalAsync()
    {
        var now = DateTimeOffset.Now;
        // Example: fetched at 12:00:00, a call at 12:00:04 returns the cache, while a call at
        // 12:00:05 parses the token again.
        if (now < _userLastCheck + UserCacheRefreshInterval)
        {
            return _cachedUser;
        }

        _cachedUser = await GetAuthenticatedUser();
        _userLastCheck = now;

        return _cachedUser;
    }

    private async ValueTask<ClaimsPrincipal> GetAuthenticatedUser()
    {
        var accessToken = await TokenProvider.RequestAccessToken();

        var identity = new ClaimsIdentity();

        if (accessToken != null)
            try
            {
                //handle the result using claim.
                var claims = accessToken.ParseClaimsFromJwt();
                //expire time is in unix time stamp. not world time.
                if (claims?.FirstOrDefault(w => w.Type == "exp")?.Value.ConvertTo<long>() is { } exp
                    && DateTimeOffset.FromUnixTimeSeconds(exp) > DateTime.Now)
                {
                    // Only a token whose exp claim, in Unix seconds, lies in the future yields an
                    // identity; the Bearer authentication type marks it authenticated, with name
                    // and role claims taken from AppClaimTypes.
                    identity = new ClaimsIdentity(claims, "Bearer", AppClaimTypes.UserName, AppClaimTypes.Role);
                }
                else
                {
                    // An expired token, or one without an exp claim, is cleared from the provider
                    // and the identity stays anonymous.
                    await TokenProvider.SetAccessToken(null);
                }
            }
            catch (Exception)
            {
            }

        // Any exception while parsing also ends here with the unauthenticated identity.
        return new ClaimsPrincipal(identity);
    }
}
