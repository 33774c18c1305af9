/*
 * Serves /betgames: hides the footer and renders one embedded game view with a fixed game id,
 * provider and gateway, built by hand in BuildRenderTree. Once the frame loads, the JavaScript
 * function iframeResize is called on the frame's element id, and its errors go to the page's error
 * handler. The CMS page is loaded after base initialization.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.Web;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages;

[Route("/betgames")]
public class BetGamesPage : BasePage
{
    /// <summary>
    /// Null until OnInitAsync has loaded the CMS page.
    /// </summary>
    protected StandardPageDto Page { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Turned off after base initialization.
        AppStore.ShowFooter.TurnOff();
    }
    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();

        Page = await PageLoader.LoadPageAsync<StandardPageDto>();
    }

    private async Task FrameLoaded(GameInfo game)
    {
        try
        {
            // The element id must match the Id attribute passed to GameView; renaming one needs
            // the other renamed too.
            await JSRunner.JsInvokeAsync<bool>("iframeResize", "betGamesFrameFrame");
        }
        catch (Exception e)
        {
            await this.HandleErrorAsync(e);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed constants so Blazor can diff renders.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "px-2 lg:mt-24 game-frame");
        builder.AddAttribute(2, "style", "min-height:calc(100vh - var(--appbar-height) * 2.5)");

        builder.OpenComponent<GameView>(3);
        builder.AddAttribute(4, "FrameLoaded", EventCallback.Factory.Create<GameInfo>(this, FrameLoaded));
        builder.AddAttribute(5, "Id", "betGamesFrameFrame");
        builder.AddAttribute(6, "GameId", "d4c5e1a2cba22ea543c6407b96f7a00cca665b48");
        builder.AddAttribute(7, "GameName", "Betgames");
        builder.AddAttribute(8, "Provider", "Betgames");
        builder.AddAttribute(9, "Gateway", "Slotegrator");
        // The frame is opened as a live-casino game.
        builder.AddAttribute(10, "GatewayType", GamingGatewayType.LiveCasino);
        builder.AddAttribute(11, "Style", "height:calc(100vh - var(--appbar-height) * 2)");
        builder.CloseComponent();

        builder.CloseElement();
    }
}
