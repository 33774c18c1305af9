// Stand-in for the in-house framework (Tjt): scroll events of the window or an element (wwwroot/tjt.js).
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.JSInterop;

namespace Tjt.AspNetCore.Components.Web.JSInterop;

/// <summary>How often scroll events are reported.</summary>
public class ScrollOptions
{
    /// <summary>At most one report per this many milliseconds.</summary>
    public int ReportRate { get; set; } = 100;
}

/// <summary>A scroll report: where the first child of the scrolled element now is.</summary>
public class ScrollEventArgs
{
    public BoundingClientRect FirstChildBoundingClientRect { get; set; } = new();
}

/// <summary>An element's box relative to the viewport.</summary>
public class BoundingClientRect
{
    public double Top { get; set; }

    public double Left { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }
}

/// <summary>Scroll events as an observable.</summary>
public interface IScrollManager
{
    /// <param name="target">"window" or a CSS selector.</param>
    IObservable<ScrollEventArgs> OnScroll(string target, ScrollOptions options);
}

/// <summary>Listens through tjt.onScroll; the listener is removed when the subscription is disposed.</summary>
public class ScrollManager : IScrollManager
{
    private readonly IJSRuntime _jsRuntime;

    public ScrollManager(IJSRuntime jsRuntime) => _jsRuntime = jsRuntime;

    public IObservable<ScrollEventArgs> OnScroll(string target, ScrollOptions options) => Observable.Create<ScrollEventArgs>(async observer =>
    {
        var callback = DotNetObjectReference.Create(new Callback(observer));
        var id = await _jsRuntime.InvokeAsync<int>("tjt.onScroll", callback, target, options.ReportRate);

        return Disposable.Create(() =>
        {
            _ = _jsRuntime.InvokeVoidAsync("tjt.off", id).AsTask();
            callback.Dispose();
        });
    });

    /// <summary>Receives the reports from JavaScript.</summary>
    public sealed class Callback(IObserver<ScrollEventArgs> observer)
    {
        [JSInvokable]
        public void OnScrolled(BoundingClientRect firstChild) => observer.OnNext(new ScrollEventArgs { FirstChildBoundingClientRect = firstChild });
    }
}
