/*
 * Component that embeds a sportsbook game in an iframe. On initialization it posts to the gaming
 * gateway's load-sport endpoint with the path segment "GT", reads the returned GameInfo and stores
 * its Url in Source. Rendering shows a loading overlay while Source is blank and switches to the
 * iframe once it has a value. A failed request goes to HandleErrorAsync and leaves Source empty,
 * so the overlay keeps showing.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Sportsbook;

public class GT : BaseView, IAsyncDisposable
{
    [Inject]
    private IJSRuntime jsRuntime { get; set; }
    [Parameter]
    public string GameId { set; get; }
    [Parameter]
    public string GameName { set; get; }
    [Parameter]
    public string Provider { set; get; }
    /// <summary>
    /// Empty until the gateway responds; it decides whether BuildRenderTree draws the overlay or
    /// the iframe.
    /// </summary>
    private string Source { set; get; }
    private int Height { set; get; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "h-full relative");
        // The minimum height is the viewport height less twice the --appbar-height CSS variable,
        // which holds even before the iframe exists.
        __builder.AddAttribute(2, "style", "min-height:calc(100vh - var(--appbar-height) * 2)");
        // IsNullOrWhiteSpace treats null, empty and whitespace-only URLs alike, so any of them
        // shows the overlay.
        if (!string.IsNullOrWhiteSpace(Source))
        {
            __builder.OpenElement(3, "iframe");
            __builder.AddAttribute(4, "src", Source);
            __builder.AddAttribute(5, "id", "bcsportsbookiframe");
            __builder.AddAttribute(6, "scrolling", "yes");
            __builder.AddAttribute(7, "marginwidth", "0");
            __builder.AddAttribute(8, "marginheight", "0");
            __builder.AddAttribute(9, "vspace", "0");
            __builder.AddAttribute(10, "hspace", "0");
            __builder.AddAttribute(11, "frameborder", "0");
            __builder.AddAttribute(12, "style", "overflow:hidden;height:100%;width:100%;padding:0;margin:0;border:none;");
            // Grants the embedded page autoplay and fullscreen.
            __builder.AddAttribute(13, "allow", "autoplay;fullscreen");
            __builder.AddAttribute(14, "height", "100%");
            __builder.AddAttribute(15, "width", "100%");
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenComponent<Overlay>(16);
            __builder.AddAttribute(17, "Visible", true);
            __builder.AddAttribute(18, "Absolute", true);
            __builder.AddAttribute(19, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(20, "div");
                __builder2.AddAttribute(21, "class", "flex flex-col gap-4 items-center justify-center w-full h-full text-text-primary");
                __builder2.OpenComponent<Flow>(22);
                __builder2.AddAttribute(23, "Color", "primary");
                __builder2.AddAttribute(24, "Size", "40px");
                __builder2.AddAttribute(25, "Center", true);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(26, "\r\n                Loading ...\r\n            ");
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // An empty object is posted, so the only input is the "GT" path segment.
            var response = await Http.Request("gaming/gateway/load-sport", "Api")
                .AppendPathSegment("GT").PostJsonAsync(new { }, cancellationToken: TokenSource.Token);
            
            var data = await response.GetJsonAsync<GameInfo>();
            // Blazor re-renders when OnInitializedAsync completes, which swaps the overlay for the
            // iframe once Source is set.
            Source = data.Url;
        }
        catch (Exception e)
        {
            await HandleErrorAsync(e);
        }

        // Base initialization runs after the load whether or not it succeeded, since the catch
        // does not rethrow.
        await base.OnInitializedAsync();
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        await base.OnFirstAfterRenderAsync();
    }

    protected override ValueTask DisposeAsync(bool disposing)
    {
        return base.DisposeAsync(disposing);
    }

    /// <summary>
    /// The explicit interface implementation forwards to the base class's DisposeAsync, so
    /// disposing through IAsyncDisposable uses the base cleanup.
    /// </summary>
    ValueTask IAsyncDisposable.DisposeAsync()
    {
        return base.DisposeAsync();
    }
}
