// Stand-in for the in-house framework (Tjt): reads the claims of a JWT (without checking its signature; the server does).
using System.Security.Claims;
using System.Text;
using System.Text.Json;

namespace Tjt.AspNetCore.WebAssembly.Security.Claims;

/// <summary>JWT payload to claims: one claim per value, array members each give a claim.</summary>
public static class JwtClaimsExtensions
{
    public static IEnumerable<Claim> ParseClaimsFromJwt(this string jwt)
    {
        var payload = jwt.Split('.')[1].Replace('-', '+').Replace('_', '/');
        payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');

        using var document = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
        var claims = new List<Claim>();
        foreach (var property in document.RootElement.EnumerateObject())
        {
            var values = property.Value.ValueKind == JsonValueKind.Array ? property.Value.EnumerateArray().ToList() : [property.Value];
            claims.AddRange(values.Select(v => new Claim(property.Name, v.ValueKind == JsonValueKind.String ? v.GetString()! : v.GetRawText())));
        }

        return claims;
    }
}
