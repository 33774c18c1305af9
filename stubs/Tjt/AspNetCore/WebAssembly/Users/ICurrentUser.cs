// Stand-in for the in-house framework (Tjt): the signed-in player.
using Tjt.AspNetCore.Components.Web.Security;
using Tjt.AspNetCore.WebAssembly.Security.Claims;

namespace Tjt.AspNetCore.WebAssembly.Users;

/// <summary>The current player, from the claims of the access token.</summary>
public interface ICurrentUser
{
    bool IsAuthenticated { get; }

    string? UserName { get; }

    string? FindClaimValue(string claimType);
}

/// <summary>Reads the principal of <see cref="ComponentsClaimsCache"/>.</summary>
public class CurrentUser : ICurrentUser
{
    private readonly ComponentsClaimsCache _claimsCache;

    public CurrentUser(ComponentsClaimsCache claimsCache) => _claimsCache = claimsCache;

    public bool IsAuthenticated => _claimsCache.Principal.Identity?.IsAuthenticated == true;

    public string? UserName => FindClaimValue(AppClaimTypes.UserName);

    public string? FindClaimValue(string claimType) => _claimsCache.Principal.FindFirst(claimType)?.Value;
}
