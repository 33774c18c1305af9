// Stand-in for the in-house framework (Tjt): the window size and its changes (wwwroot/tjt.js).
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.JSInterop;

namespace Tjt.AspNetCore.Components.Web.BrowserWindowSize;

/// <summary>How often size changes are reported.</summary>
public class ResizeOptions
{
    /// <summary>At most one report per this many milliseconds.</summary>
    public int ReportRate { get; set; } = 100;
}

/// <summary>The window size, its changes and media queries.</summary>
public interface IResizeListener
{
    /// <summary>Emits the current size, then each new size.</summary>
    IObservable<BrowserWindowSize> OnResize(ResizeOptions? options = null);

    /// <summary>Evaluates a CSS media query with window.matchMedia.</summary>
    Task<bool> MatchMedia(string query);

    Task<BrowserWindowSize> GetBrowserWindowSize();
}

/// <summary>Listens through tjt.onResize; the listener is removed when the subscription is disposed.</summary>
public class ResizeListener : IResizeListener
{
    private readonly IJSRuntime _jsRuntime;

    public ResizeListener(IJSRuntime jsRuntime) => _jsRuntime = jsRuntime;

    public IObservable<BrowserWindowSize> OnResize(ResizeOptions? options = null) => Observable.Create<BrowserWindowSize>(async observer =>
    {
        if (await GetBrowserWindowSize() is { } size)
        {
            observer.OnNext(size);
        }

        var callback = DotNetObjectReference.Create(new Callback(observer));
        var id = await _jsRuntime.InvokeAsync<int>("tjt.onResize", callback, (options ?? new ResizeOptions()).ReportRate);

        return Disposable.Create(() =>
        {
            _ = _jsRuntime.InvokeVoidAsync("tjt.off", id).AsTask();
            callback.Dispose();
        });
    });

    public async Task<bool> MatchMedia(string query) => await _jsRuntime.InvokeAsync<bool>("tjt.matchMedia", query);

    public async Task<BrowserWindowSize> GetBrowserWindowSize() => await _jsRuntime.InvokeAsync<BrowserWindowSize>("tjt.windowSize");

    /// <summary>Receives the reports from JavaScript.</summary>
    public sealed class Callback(IObserver<BrowserWindowSize> observer)
    {
        [JSInvokable]
        public void OnResized(BrowserWindowSize size) => observer.OnNext(size);
    }
}
