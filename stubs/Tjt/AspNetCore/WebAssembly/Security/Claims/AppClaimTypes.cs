// Stand-in for the in-house framework (Tjt): the claim names of the access token.
namespace Tjt.AspNetCore.WebAssembly.Security.Claims;

/// <summary>Claim types as the server writes them into the JWT.</summary>
public static class AppClaimTypes
{
    public const string UserId = "sub";

    public const string UserName = "name";

    public const string Email = "email";

    public const string Role = "role";

    public const string Currency = "currency";
}
