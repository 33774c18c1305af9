// Stand-in for the in-house framework (Tjt): locks page scrolling while a dialog, drawer or overlay is shown.
using Microsoft.JSInterop;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>One component's share of the page scroll lock (tjt-ui.js counts them).</summary>
internal sealed class ScrollLock(IJSRuntime js)
{
    private bool _locked;

    public async Task SetAsync(bool locked)
    {
        if (_locked == locked) return;
        _locked = locked;
        await js.InvokeVoidAsync("tjtUi.lockScroll", locked);
    }
}
