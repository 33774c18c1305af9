// Stand-in for the in-house framework (Tjt): what popovers and drop-downs share (open state, placement, closing).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>
/// A panel fixed to the screen next to its trigger, toggled by a click on the trigger and closed by navigation.
/// tjt-ui.js places it after it opens.
/// </summary>
public abstract class PopoverBase : ComponentBase, IDisposable
{
    private bool _place;
    private DotNetObjectReference<PopoverBase>? _self;

    [Inject] private IJSRuntime JS { get; set; } = null!;

    [Inject] private NavigationManager Navigation { get; set; } = null!;

    [Parameter] public string? PopoverClass { get; set; }

    protected bool IsOpen { get; private set; }

    protected ElementReference AnchorElement;

    protected ElementReference PopoverElement;

    /// <summary>True to open below the trigger; false to open over its top-left corner.</summary>
    private protected virtual bool Below => true;

    private protected virtual int OffsetY => 0;

    private protected virtual bool ScrollCloses => false;

    protected override void OnInitialized() => Navigation.LocationChanged += OnLocationChanged;

    protected void Toggle()
    {
        IsOpen = !IsOpen;
        _place = IsOpen;
    }

    [JSInvokable]
    public void Close()
    {
        if (!IsOpen) return;
        IsOpen = false;
        InvokeAsync(StateHasChanged);
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e) => Close();

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!_place) return;
        _place = false;
        await JS.InvokeVoidAsync("tjtUi.place", AnchorElement, PopoverElement, Below, OffsetY);
        if (ScrollCloses) await JS.InvokeVoidAsync("tjtUi.closeOnScroll", _self ??= DotNetObjectReference.Create(this));
    }

    public void Dispose()
    {
        Navigation.LocationChanged -= OnLocationChanged;
        _self?.Dispose();
    }
}
