// Stand-in for the in-house framework (Tjt): JavaScript calls the pages make (wwwroot/tjt.js).
using Microsoft.JSInterop;

namespace Tjt.AspNetCore.Components.Web.JSInterop;

/// <summary>Calls JavaScript functions and small DOM helpers.</summary>
public interface IJSRunner
{
    Task<T> JsInvokeAsync<T>(string identifier, params object[] args);

    Task JsInvokeVoidAsync(string identifier, params object[] args);

    /// <summary>Adds a CSS class to every element the selector finds.</summary>
    Task AddClassAsync(string selector, string cssClass);

    Task RemoveClassAsync(string selector, string cssClass);

    /// <summary>Adds a script element once and waits until it has loaded.</summary>
    Task LoadScriptAsync(string url);
}

/// <summary>IJSRunner over IJSRuntime.</summary>
public class JSRunner : IJSRunner
{
    private readonly IJSRuntime _jsRuntime;

    public JSRunner(IJSRuntime jsRuntime) => _jsRuntime = jsRuntime;

    public async Task<T> JsInvokeAsync<T>(string identifier, params object[] args) => await _jsRuntime.InvokeAsync<T>(identifier, args);

    public async Task JsInvokeVoidAsync(string identifier, params object[] args) => await _jsRuntime.InvokeVoidAsync(identifier, args);

    public Task AddClassAsync(string selector, string cssClass) => JsInvokeVoidAsync("tjt.addClass", selector, cssClass);

    public Task RemoveClassAsync(string selector, string cssClass) => JsInvokeVoidAsync("tjt.removeClass", selector, cssClass);

    public Task LoadScriptAsync(string url) => JsInvokeVoidAsync("tjt.loadScript", url);
}
