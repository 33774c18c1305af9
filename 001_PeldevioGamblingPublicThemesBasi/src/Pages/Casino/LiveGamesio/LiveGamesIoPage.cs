/*
 * Serves a fixed route that embeds one iframe gateway through GameView. The game name and gateway
 * are written in as literals, so the declared parameters do not reach the frame. On initialization
 * the app-wide footer flag is turned off and the CMS content for this route is loaded. A missing
 * CMS page falls back to a default title. Narrow screens also get the hide-footer class on the
 * main layout, and disposal removes it.
 */
#region

using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;
using Tjt.ExceptionHandling;
using Peldevio.Gambling.Cms.Pages;

#endregion

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.LiveGamesio;

[Route("/casino/livegamesio")]

public class LiveGamesIoPage : BasePage, IAsyncDisposable
{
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
    /// CMS content for this route. It stays null when the loader reports no page.
    /// </summary>
    protected StandardPageDto Page { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Turns off the shared footer flag on the app store, which affects the layout on every
        // screen size.
        AppStore.ShowFooter.TurnOff();
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        await base.OnFirstAfterRenderAsync();

        // The 479.98px limit matches viewports narrower than 480px.
        var mobile = await ResizeListener.MatchMedia("(max-width: 479.98px)");
        if (mobile)
        {
            await JSRunner.AddClassAsync(".main-layout", "hide-footer");
        }
    }
    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();
        try
        {
            // Only NotFoundException is handled. Any other loading error propagates to the base
            // lifecycle.
            Page = await PageLoader.LoadPageAsync<StandardPageDto>();
        }
        catch (NotFoundException)
        {
            // Without CMS content the page still gets a title and a slug from the current path.
            SetPage(new PageInfoDto
            {
                Title = "Live Games", Slug = Navigation.CurrentUrl.Path
            });
        }
    }

    protected override async ValueTask DisposeAsync(bool disposing)
    {
        // Removal only runs after a render, because the class is only added after the first
        // render.
        if (Rendered)
        {
            await JSRunner.RemoveClassAsync(".main-layout", "hide-footer");
        }

        await base.DisposeAsync(disposing);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // The wrapper's min-height and the frame's height use the same calculation: the viewport
        // minus 1.2 app bar heights.
        __builder.AddAttribute(1, "class", "px-2 lg:mt-24 game-frame");
        __builder.AddAttribute(2, "style", "min-height:calc(100vh - var(--appbar-height) * 1.2)");
        __builder.OpenComponent<Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates.GameView>(3);
        __builder.AddAttribute(4, "Id", "liveGamesFrame");
        __builder.AddAttribute(5, "GameId", "");
        __builder.AddAttribute(6, "GameName", "Live Games");
        __builder.AddAttribute(7, "Provider", "");
        __builder.AddAttribute(8, "Gateway", "LiveGamesio");
        __builder.AddAttribute(9, "GatewayType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Peldevio.Gaming.Gateway.GamingGatewayType>(GamingGatewayType.Iframe));
        __builder.AddAttribute(10, "Style", "height:calc(100vh - var(--appbar-height) * 1.2)");
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
