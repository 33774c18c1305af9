/*
 * Embeds a script-driven game, not a framed one. After the first render the page hides the footer
 * and asks the API's load-game endpoint for a session. It then loads the script named in the
 * response, starts the JS module with the returned token, and re-renders. Source controls what is
 * shown: while it is empty a loading overlay appears, and once it is set the game container is
 * rendered. Any error is passed to HandleErrorAsync and leaves the overlay in place. Disposal
 * removes the footer class again.
 */
#region

using System;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using System.Net.Http;
#endregion

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.Luckit;

[Route("/casino/luckit")]
public class LuckitPage : BasePage, IAsyncDisposable
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "h-full relative");
        __builder.AddAttribute(2, "style", "min-height:calc(100vh - var(--appbar-height) * 2)");
        // Source is only set after a successful load. Until then, and after a failed load, the
        // overlay branch renders.
        if (!string.IsNullOrWhiteSpace(Source))
        {
            // Holds the element with id magicwin_container inside the game-frame wrapper. It is
            // only rendered once Source is non-empty.
            __builder.AddMarkupContent(3, "<div class=\"px-2 lg:mt-24 game-frame luckit h-full\" style=\"min-height:calc(100vh - var(--appbar-height) * 2)\"><div id=\"magicwin_container\"></div></div>");
        }
        else
        {
            __builder.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.Overlay>(4);
            __builder.AddAttribute(5, "Visible", true);
            __builder.AddAttribute(6, "Absolute", true);
            __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(8, "div");
                __builder2.AddAttribute(9, "class", "flex flex-col gap-4 items-center justify-center w-full h-full text-text-primary");
                __builder2.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.Flow>(10);
                __builder2.AddAttribute(11, "Color", "primary");
                __builder2.AddAttribute(12, "Size", "40px");
                __builder2.AddAttribute(13, "Center", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(14, "\r\n             Loading ...\r\n         ");
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    }

    [Inject]
    public LuckitModule LuckitModule { get; set; }

    [Parameter]
    public string GameId { get; set; }

    [Parameter]
    public string GameName { get; set; }

    [Parameter]
    public string Provider { get; set; }

    [Parameter]
    public string Gateway { get; set; }

    [Parameter]
    public bool FunMode { get; set; }

    [Parameter]
    public GamingGatewayType GatewayType { get; set; }

    /// <summary>
    /// Holds the session token for signed-in users and the gateway value otherwise. Rendering only
    /// checks whether it is empty.
    /// </summary>
    private string Source { get; set; }
    private int Height { get; set; }

    protected override void OnInitialized()
    {
        SetPage(new PageInfoDto
        {
            Title = "Luckit",
            Slug = Navigation.CurrentUrl.Path
        });

        
        base.OnInitialized();
        AppStore.ShowFooter.TurnOff();
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        try
        {
            // This page adds hide-footer on every screen size, not only on narrow ones.
            await JSRunner.AddClassAsync(".main-layout", "hide-footer");
            // jQuery is loaded before the script returned by the API, so it is already present
            // when that script runs.
            await JSRunner.LoadScriptAsync("https://code.jquery.com/jquery-3.1.1.js");
            // Posts the gateway name as JSON, cancellable through the page's token source, and
            // reads the whole response as GameInfo. A failed request throws into the catch below.
            var result = await Http.Request("gaming/gateway/load-game", "Api").PostJsonAsync(new
            {
                Gateway = "Luckit"
            }, HttpCompletionOption.ResponseContentRead, TokenSource.Token).ReceiveJson<GameInfo>();


            await JSRunner.LoadScriptAsync(result.Url);
            // Setting Source here takes effect only at the re-render triggered after
            // initialization.
            Source = CurrentUser.IsAuthenticated
                ? result.Token
                : result.Gateway;

            // Starts the module with the returned token and the game value "Lotto548", whatever
            // Source was set to.
            await LuckitModule.Initialize(result.Token, "Lotto548");
            await InvokeStateHasChanged();
        }
        catch (Exception e)
        {
            // Errors are routed to the shared handler, and base first-render work still runs
            // afterwards.
            await HandleErrorAsync(e);
        }

        // Unlike the other casino pages, the base first-render logic runs after the game has
        // loaded, not before.
        await base.OnFirstAfterRenderAsync();
    }

    protected override async ValueTask DisposeAsync(bool disposing)
    {
        if (Rendered)
        {
            await JSRunner.RemoveClassAsync(".main-layout", "hide-footer");
        }

        await base.DisposeAsync(disposing);
    }

    [Inject]
    private IJSRuntime jsRuntime { get; set; }
}
