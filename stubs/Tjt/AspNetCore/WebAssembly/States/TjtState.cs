// Stand-in for the in-house framework (Tjt): the browser's local storage.
using Microsoft.JSInterop;

namespace Tjt.AspNetCore.WebAssembly.States;

/// <summary>Reads and writes window.localStorage.</summary>
public class TjtState
{
    private readonly IJSRuntime _jsRuntime;

    public TjtState(IJSRuntime jsRuntime) => _jsRuntime = jsRuntime;

    public async Task<string?> GetLocalStorageAsync(string key) => await _jsRuntime.InvokeAsync<string?>("localStorage.getItem", key);

    /// <summary>Stores the value; null removes the key.</summary>
    public async Task SetLocalStorageAsync(string key, string? value)
    {
        if (value is null)
        {
            await _jsRuntime.InvokeVoidAsync("localStorage.removeItem", key);
        }
        else
        {
            await _jsRuntime.InvokeVoidAsync("localStorage.setItem", key, value);
        }
    }
}
