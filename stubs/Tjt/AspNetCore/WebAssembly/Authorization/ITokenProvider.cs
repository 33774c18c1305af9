// Stand-in for the in-house framework (Tjt): the access token of the signed-in player.
using Tjt.AspNetCore.WebAssembly.States;

namespace Tjt.AspNetCore.WebAssembly.Authorization;

/// <summary>Keeps the bearer token that IHttpClientProxy sends.</summary>
public interface ITokenProvider
{
    /// <summary>Stores the token; null removes it.</summary>
    Task SetAccessToken(string? token);

    Task<string?> RequestAccessToken();
}

/// <summary>Keeps the token in local storage under "access_token" (read once, then kept in memory too).</summary>
public class LocalStorageTokenProvider : ITokenProvider
{
    private const string Key = "access_token";

    private readonly TjtState _state;
    private string? _token;
    private bool _loaded;

    public LocalStorageTokenProvider(TjtState state) => _state = state;

    public async Task SetAccessToken(string? token)
    {
        _token  = string.IsNullOrEmpty(token) ? null : token;
        _loaded = true;
        await _state.SetLocalStorageAsync(Key, _token);
    }

    public async Task<string?> RequestAccessToken()
    {
        if (!_loaded)
        {
            _token  = await _state.GetLocalStorageAsync(Key);
            _loaded = true;
        }

        return _token;
    }
}
