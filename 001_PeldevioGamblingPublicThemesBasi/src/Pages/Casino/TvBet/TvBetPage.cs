/*
 * Serves a fixed route that embeds one iframe gateway through GameView. GameId and Provider are
 * passed through, while the name and gateway are written in as literals. On initialization the
 * app-wide footer flag is turned off and the CMS content for this route is loaded. When no CMS
 * page exists, a default title is set instead. Narrow screens additionally get hide-footer on the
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

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.TvBet;

[Route("/casino/tvbet")]
public class TvBetPage : BasePage, IAsyncDisposable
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
    /// CMS content for this route. It stays null when no page is found.
    /// </summary>
    protected StandardPageDto Page { get; set; }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Turns off the shared footer flag on the app store on every screen size. The CSS class
        // added later only applies on narrow screens.
        AppStore.ShowFooter.TurnOff();
    }

    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();
        try
        {
            // Only a missing page is handled here. Other exceptions propagate to the base
            // lifecycle.
            Page = await PageLoader.LoadPageAsync<StandardPageDto>();
        }
        catch (NotFoundException)
        {
            // The fallback gives the page a title and a slug from the current path even without
            // CMS content.
            SetPage(new PageInfoDto
            {
                Title = "TvBet", Slug = Navigation.CurrentUrl.Path
            });
        }
    }
    protected override async Task OnFirstAfterRenderAsync()
    {
        await base.OnFirstAfterRenderAsync();

        // Matches viewports narrower than 480px, the same breakpoint used by the other casino
        // pages.
        var mobile = await ResizeListener.MatchMedia("(max-width: 479.98px)");
        if (mobile)
        {
            await JSRunner.AddClassAsync(".main-layout", "hide-footer");
        }
    }
    protected override async ValueTask DisposeAsync(bool disposing)
    {
        // The class can only have been added after the first render, so unrendered pages skip the
        // interop call.
        if (Rendered)
        {
            await JSRunner.RemoveClassAsync(".main-layout", "hide-footer");
        }

        await base.DisposeAsync(disposing);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // The extra tvbet class, next to game-frame, lets styles target this frame alone.
        __builder.AddAttribute(1, "class", "px-2 lg:mt-24 game-frame tvbet");
        __builder.AddAttribute(2, "style", "min-height:calc(100vh - var(--appbar-height) * 1.2)");
        __builder.OpenComponent<Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates.GameView>(3);
        __builder.AddAttribute(4, "GameId", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GameId));
        __builder.AddAttribute(5, "GameName", "Tv Bet");
        __builder.AddAttribute(6, "Provider", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Provider));
        __builder.AddAttribute(7, "Gateway", "TvBet");
        __builder.AddAttribute(8, "GatewayType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Peldevio.Gaming.Gateway.GamingGatewayType>(GamingGatewayType.Iframe));
        // The frame's height and the wrapper's min-height both take 1.2 app bar heights away from
        // the viewport height.
        __builder.AddAttribute(9, "Style", "height:calc(100vh - var(--appbar-height) * 1.2)");
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
