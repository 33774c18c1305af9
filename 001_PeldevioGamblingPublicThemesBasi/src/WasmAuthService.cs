/*
 * Drives sign-in, two-factor verification, registration and sign-out against the server's auth
 * endpoints through the HTTP proxy. Each sign-in or registration posts its DTO as JSON with the
 * return URL as a query parameter and deserializes a LoginStateResultDto. Only when that result
 * carries an access token is the token passed to the authentication state provider, which stores
 * it and notifies listeners. Sign-out clears the token and then reinitializes the components
 * claims cache.
 */
using System.Extensions;
using System.Threading.Tasks;
using Flurl.Http;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Services;
using Tjt.AspNetCore.Components.Web.Security;
using Tjt.AspNetCore.WebAssembly.Http.Client;

namespace Peldevio.Gambling.Public.Themes.Basic;

public class WasmAuthService : IAuthService
{
    /// <summary>
    /// Public so callers can reach the state provider that tokens are handed to.
    /// </summary>
    public IHostAuthenticationStateProvider HostAuthenticationStateProvider { get; }
    protected IHttpClientProxy Proxy { get; }
    private readonly ComponentsClaimsCache _componentsClaimsCache;

    public WasmAuthService(IHostAuthenticationStateProvider hostAuthenticationStateProvider,
        IHttpClientProxy proxy,
        ComponentsClaimsCache componentsClaimsCache)

    {
        HostAuthenticationStateProvider = hostAuthenticationStateProvider;
        Proxy = proxy;
        _componentsClaimsCache = componentsClaimsCache;
    }

    public async Task<LoginStateResultDto> SignInAsync(LoginDto loginDto, string returnUrl,
        CancellationToken cancellationToken = default)
    {
        // Without AllowAnyHttpStatus, a non-success response surfaces as an exception from the
        // HTTP call rather than as a result DTO.
        var resultDto = await Proxy.Request("api/auth/login")
            .SetQueryParam("returnUrl", returnUrl)
            .PostJsonAsync(loginDto, cancellationToken: cancellationToken)
            .ReceiveJson<LoginStateResultDto>();

        // A result without a token is returned as is and leaves the current authentication state
        // alone, so callers must inspect the DTO.
        if (!resultDto.AccessToken.IIsNullOrEmpty())
            await HostAuthenticationStateProvider.SetTokenAsync(resultDto.AccessToken);
        return resultDto;
    }

    public async Task<LoginStateResultDto> LoginWithTwoFactorInAsync(LoginTwoFactorDto loginDto,
        string returnUrl, CancellationToken cancellationToken = default)
    {
        // Same flow as SignInAsync, but posts a LoginTwoFactorDto to the phone verification
        // endpoint.
        var resultDto = await Proxy.Request("api/auth/verify-phone")
            .SetQueryParam("returnUrl", returnUrl)
            .PostJsonAsync(loginDto, cancellationToken: cancellationToken)
            .ReceiveJson<LoginStateResultDto>();

        if (!resultDto.AccessToken.IIsNullOrEmpty())
            await HostAuthenticationStateProvider.SetTokenAsync(resultDto.AccessToken);
        return resultDto;
    }

    public async Task<LoginStateResultDto> SignUpAsync(RegisterDto registerRequest, string returnUrl,
        CancellationToken cancellationToken = default)
    {
        var resultDto = await Proxy.Request("api/auth/register")
            .SetQueryParam("returnUrl", returnUrl)
            .PostJsonAsync(registerRequest, cancellationToken: cancellationToken)
            .ReceiveJson<LoginStateResultDto>();

        // Registration signs the user in right away only when the server returns a token.
        if (!string.IsNullOrEmpty(resultDto.AccessToken))
            await HostAuthenticationStateProvider.SetTokenAsync(resultDto.AccessToken);
        return resultDto;
    }

    public async Task<LoginStateResultDto> SignUpFullAsync(RegisterDto registerRequest, string returnUrl,
        CancellationToken cancellationToken = default)
    {
        // Differs from SignUpAsync only in the endpoint it posts to.
        var resultDto = await Proxy.Request("api/auth/full-register")
            .SetQueryParam("returnUrl", returnUrl)
            .PostJsonAsync(registerRequest, cancellationToken: cancellationToken)
            .ReceiveJson<LoginStateResultDto>();

        if (!string.IsNullOrEmpty(resultDto.AccessToken))
            await HostAuthenticationStateProvider.SetTokenAsync(resultDto.AccessToken);
        return resultDto;
    }

    public async Task<bool> SignOutAsync()
    {
        // Any HTTP status and body is accepted so a failed server logout still clears the local
        // token below.
        await Proxy.Request("api/auth/logout")
            .AllowAnyHttpStatus()
            .PostJsonAsync(new { })
            .ReceiveString();
        // Passing null stores no token and skips the configuration refresh before state listeners
        // are notified.
        await HostAuthenticationStateProvider.SetTokenAsync(null);

        // Runs after the token is cleared, so the claims cache is rebuilt for the signed-out
        // state.
        await _componentsClaimsCache.InitializeAsync();

        // Returns true whenever no exception is thrown, whatever the logout response was.
        return true;
    }
}
