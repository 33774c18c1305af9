/*
 * Embeds one fixed game by passing hard-coded game, provider and gateway identifiers to GameView
 * with the casino gateway type, without any list lookup. It also loads the standard CMS page for
 * this route and turns the footer off through the app store on initialization. On narrow screens
 * it adds a hide-footer class to the main layout, which disposal removes again.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages
{
    [Microsoft.AspNetCore.Components.Route("/zeppelin")]
    public class ZeppelinPage : BasePage
    {
        protected StandardPageDto? Page { get; set; }
        
        protected override void OnInitialized()
        {
            base.OnInitialized();
            AppStore.ShowFooter.TurnOff();
        }

        protected override async Task OnInitAsync()
        {
            await base.OnInitAsync();
            Page = await PageLoader.LoadPageAsync<StandardPageDto>();
        }

        protected override async Task OnFirstAfterRenderAsync()
        {
            await base.OnFirstAfterRenderAsync();

            if (await ResizeListener.MatchMedia("(max-width: 479.98px)"))
            {
                await JSRunner.AddClassAsync(".main-layout", "hide-footer");
            }
        }
        
        protected override async ValueTask DisposeAsync(bool disposing)
        {
            // The class is added only after the first render, so it is removed only when the
            // component has rendered.
            if (Rendered) await JSRunner.RemoveClassAsync(".main-layout", "hide-footer");
            await base.DisposeAsync( disposing);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "px-2 lg:mt-24 game-frame");
            builder.AddAttribute(2, "style", "min-height:calc(100vh - var(--appbar-height) * 1.5)");
            builder.OpenComponent<GameView>(3);
            builder.AddAttribute(4, "GameId", "cd0128cf16a2fd94d1b7546657f64d94080956be");
            builder.AddAttribute(5, "GameName", "Zeppelin");
            builder.AddAttribute(6, "Provider", "Zeppelin");
            builder.AddAttribute(7, "Gateway", "Slotegrator");
            builder.AddAttribute(8, "GatewayType", GamingGatewayType.Casino);
            // The game view is sized to the viewport minus 1.25 app bar heights, while the wrapper
            // reserves a minimum of the viewport minus 1.5.
            builder.AddAttribute(9, "Style", "height:calc(100vh - var(--appbar-height) * 1.25)");
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
