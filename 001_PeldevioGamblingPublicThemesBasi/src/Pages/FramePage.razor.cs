/*
 * Hosts a single casino game addressed by the URL slug. It loads the CMS frame page, resolves the
 * game from the casino list into Game, and renders either a provider-specific component or the
 * generic GameView, optionally below the page's content blocks. While Game is null, a not-found
 * view is rendered instead. The footer is hidden through the app store in some cases, and on
 * narrow screens through a CSS class on the main layout that DisposeAsync removes again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;
using Peldevio.Gaming.Gateway;
using System.Extensions;
using System.Extensions.Collections.Generic;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages
{
    [Route("/casino/{slug}")]
    public sealed class FramePage : ContentPage<FramePageDto>, IAsyncDisposable
    {
        [Inject] private IComponentMapper ComponentMapper { get; set; } = default!;
        private GameListInfo? Game { get; set; }

        /// <summary>
        /// A new dictionary is built on every read and fed to the mapped dynamic component. Gateway
        /// falls back to the slug when the page configures none: slug "abc" with no gateway gives
        /// Gateway "abc".
        /// </summary>
        private Dictionary<string, object?> Parameters
            => new ()
            {
                { "GameId", Page?.Game?.GameId?.Value },
                { "GameName", "" },
                { "Provider", Page?.Game?.Provider?.Value },
                { "Gateway", Page?.Game?.Gateway?.Value ?? Slug }
            };
        
        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        protected override async Task OnFirstAfterRenderAsync()
        {
            await base.OnFirstAfterRenderAsync();

            // Viewports up to 479.98px wide get the hide-footer class. This runs after the first
            // render because it goes through JS calls on the rendered layout.
            if (await ResizeListener.MatchMedia("(max-width: 479.98px)"))
            {
                await JSRunner.AddClassAsync(".main-layout", "hide-footer");
            }
        }

        protected override async Task LoadPageAsync()
        {
            await base.LoadPageAsync();

            // A true HideFooter flag hides the footer; a null flag or value compares unequal to
            // true and leaves the footer as it is.
            if ( Page?.Game?.HideFooter?.Value == true )
            {
                AppStore.ShowFooter.TurnOff();
            }

            var games = await AppStore.GetCasinoGames();

            // Without game settings on the page, the slug itself is matched against each game's
            // ServerId, and the footer is hidden.
            if (Page?.Game == null)
            {
                AppStore.ShowFooter.TurnOff();
                Game = games.Games.FirstOrDefault(w => w.ServerId == Slug);
            }
            else
            {
                // Each WhereIIf is paired with a condition. The ServerId match goes with a
                // non-empty GameId, the Provider-or-ProviderTitle match with a non-empty Provider
                // and an empty GameId, and the Gateway match with a non-empty Gateway. The first
                // game left is taken. A null GameId yields null from the ?. chain, which equals
                // neither false nor true, so both conditions that test GameId are false.
                Game = games.Games
                    .WhereIIf(Page.Game.GameId?.Value.IIsNullOrEmpty() == false, 
                        w => w.ServerId == Page.Game.GameId!.Value)
                    .WhereIIf(Page.Game.Provider?.Value.IIsNullOrEmpty() == false && 
                        Page.Game.GameId?.Value.IIsNullOrEmpty() == true, 
                        w => w.Provider == Page.Game.Provider!.Value || w.ProviderTitle == Page.Game.Provider!.Value)
                    .WhereIIf(Page.Game.Gateway?.Value.IIsNullOrEmpty() == false, 
                        w => w.Gateway == Page.Game.Gateway!.Value).FirstOrDefault();
            }

            await InvokeStateHasChanged();
        }

        protected override async ValueTask DisposeAsync(bool disposing)
        {
            // The class is only ever added after the first render, so removal is skipped when the
            // component never rendered.
            if (Rendered) await JSRunner.RemoveClassAsync(".main-layout", "hide-footer");
            await base.DisposeAsync( disposing);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "relative lg:mt-20 game-frame frame-page");
            builder.AddAttribute(2, "style", "min-height:calc(100vh - var(--appbar-height) * 1)");
            builder.OpenComponent<LoadingIndicator>(3);
            builder.AddAttribute(4, "FadeIn", true);
            builder.AddAttribute(5, "Class", "h-full");
            builder.AddAttribute(6, "IndicatorClass", "min-h-half");
            builder.AddAttribute(7, "Initializing", IsLoading.Value);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
            {
                // Any null Game, whether no list entry matched or loading has not set it yet,
                // renders the not-found component instead of content.
                if (Game == null)
                {
                    content.OpenComponent<PageNotFound>(9);
                    content.CloseComponent();
                    return;
                }

                if (Page?.Blocks?.Count > 0)
                {
                    content.OpenElement(10, "section");
                    content.AddAttribute(11, "class", "px-4 lg:px-8 py-8");
                    foreach (var block in Page.Blocks)
                    {
                        content.OpenElement(12, "div");
                        content.AddAttribute(13, "class", "content-block");
                        content.OpenElement(14, "div");
                        content.AddAttribute(15, "class", "container p-1");
                        content.OpenComponent<BlockWrapper>(16);
                        content.AddAttribute(17, "Model", block);
                        content.SetKey(block.Id);
                        content.CloseComponent();
                        content.CloseElement();
                        content.CloseElement();
                    }
                    content.CloseElement();
                }

                // A component registered for the game's ProviderTitle takes precedence over
                // GameView. Keying it by Slug makes the renderer build a fresh instance when the
                // slug changes instead of reusing the old one.
                var componentType = ComponentMapper.GetImplementation(Game?.ProviderTitle);
                if (componentType != null)
                {
                    content.OpenComponent<DynamicComponent>(18);
                    content.AddAttribute(19, "Type", componentType);
                    content.AddAttribute(20, "Parameters", Parameters);
                    content.SetKey(Slug);
                    content.CloseComponent();
                    return;
                }

                // When no provider component is mapped, GameView receives the resolved game's
                // ServerId, Gateway and Provider directly.
                content.OpenComponent<GameView>(21);
                content.AddAttribute(22, "GameId", Game.ServerId);
                content.AddAttribute(23, "Gateway", Game.Gateway);
                content.AddAttribute(24, "Provider", Game.Provider);
                content.AddAttribute(25, "Style", "height:calc(100vh - var(--appbar-height) * 1)");
                content.SetKey(Slug);
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
