// Stand-in for the public package BrowserInterop (not served here): access to the window.
using Microsoft.JSInterop;

namespace BrowserInterop.Extensions;

/// <summary>Entry point of the window interop.</summary>
public static class JSRuntimeExtensions
{
    public static ValueTask<WindowInterop> Window(this IJSRuntime jsRuntime) => ValueTask.FromResult(new WindowInterop(jsRuntime));
}
