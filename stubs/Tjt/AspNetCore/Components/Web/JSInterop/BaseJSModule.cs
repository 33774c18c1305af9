// Stand-in for the in-house framework (Tjt): a JavaScript module a component calls into.
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.JSInterop;

namespace Tjt.AspNetCore.Components.Web.JSInterop;

/// <summary>
/// Imports <see cref="ModuleFileName"/> (relative to the application's base address) on first use and calls its
/// exports. A call made after the page has gone away is ignored.
/// </summary>
public abstract class BaseJSModule : IAsyncDisposable
{
    private readonly IJSRuntime _jsRuntime;
    private readonly IWebAssemblyHostEnvironment _hostEnvironment;
    private IJSObjectReference? _module;

    protected BaseJSModule(IJSRuntime jsRuntime, IVersionProvider versionProvider, IWebAssemblyHostEnvironment hostEnvironment)
    {
        _jsRuntime       = jsRuntime;
        VersionProvider  = versionProvider;
        _hostEnvironment = hostEnvironment;
    }

    protected IVersionProvider VersionProvider { get; }

    public abstract string ModuleFileName { get; }

    protected async ValueTask InvokeSafeVoidAsync(string identifier, params object[] args)
    {
        try
        {
            _module ??= await _jsRuntime.InvokeAsync<IJSObjectReference>("import", new Uri(new Uri(_hostEnvironment.BaseAddress), ModuleFileName).ToString());
            await _module.InvokeVoidAsync(identifier, args);
        }
        catch (JSDisconnectedException)
        {
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (_module is not null)
        {
            try
            {
                await _module.DisposeAsync();
            }
            catch (JSDisconnectedException)
            {
            }
        }

        GC.SuppressFinalize(this);
    }
}
