/*
 * Shows the sportsbook by fetching the sports game list from the gaming gateway API after the
 * first render, and again on every authentication change, then rendering the component mapped to
 * the first game's gateway. Games stays null until a load succeeds, and the render then shows only
 * the alert area; an empty list shows a localized no-games message. The footer is turned off
 * through the app store on initialization and hidden by a CSS class on narrow screens.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages
{
    [Route("/sportsbook")]
    public class SportsPage : BasePage, IAsyncDisposable
    {
        [Inject] private IComponentMapper ComponentMapper { get; set; } = default!;
        /// <summary>
        /// Null means not loaded or load failed; an empty list means the gateway returned no games.
        /// </summary>
        protected List<GameListInfo>? Games;
        protected StandardPageDto? Page { get; set; }
        
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            AppStore.ShowFooter.TurnOff();
        }

        protected override async Task OnInitAsync()
        {
            await base.OnInitAsync();
            Page = await PageLoader.LoadPageAsync<StandardPageDto>();
        }

        protected override async Task OnFirstAfterRenderAsync()
        {
            // The list is fetched only after the first render, then a state change is requested so
            // the loaded games show.
            await LoadAsync();
            await InvokeStateHasChanged();
            await base.OnFirstAfterRenderAsync();

            if (await ResizeListener.MatchMedia("(max-width: 479.98px)"))
            {
                await JSRunner.AddClassAsync(".main-layout", "hide-footer");
            }
        }

        private async Task LoadAsync()
        {
            // Clearing Games and turning loading on before the request makes a reload drop the old
            // list and show the indicator at once.
            Games = null;
            IsLoading.TurnOn();
            StateHasChanged();

            try
            {
                var list = await Http.Request("gaming/gateway/sports", "Api")
                    .GetJsonAsync<GamesDescriptor>(cancellationToken: TokenSource.Token);

                Games = list.Games.ToList();
            }
            catch (Exception ex)
            {
                await this.AlertErrorAsync(ex);
            }
            finally
            {
                // This runs on success and failure alike, so the indicator is switched off after
                // every load attempt.
                IsLoading.TurnOff();
                StateHasChanged();
            }
        }
        
        protected override async Task AuthenticationChanged()
        {
            // Each authentication change triggers a full refetch through LoadAsync before the base
            // handling runs.
            await LoadAsync();
            await base.AuthenticationChanged();
        }
        
        protected override async ValueTask DisposeAsync(bool disposing)
        {
            if (Rendered) await JSRunner.RemoveClassAsync(".main-layout", "hide-footer");
            await base.DisposeAsync( disposing);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<LoadingIndicator>(0);
            builder.AddAttribute(1, "Initializing", IsLoading.Value);
            builder.AddAttribute(2, "FadeIn", true);
            builder.AddAttribute(3, "Visible", IsLoading.Value);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<PageAlert>(5);
                content.CloseComponent();

                if (Games == null) return;

                if (Games.Count == 0)
                {
                    content.OpenElement(6, "h4");
                    content.AddAttribute(7, "class", "px-4 py-8 text-center rounded-md flex items-center justify-center bg-white/10");
                    content.AddContent(8, L["NoGames"]);
                    content.CloseElement();
                    return;
                }

                content.OpenElement(9, "div");
                content.AddAttribute(10, "class", "lg:mt-20 game-frame sportsbook grid");
                // Only the first game's Gateway picks the component; if no implementation is
                // registered for it, the div is rendered empty.
                var componentType = ComponentMapper.GetImplementation(Games.FirstOrDefault()?.Gateway);
                if (componentType != null)
                {
                    content.OpenComponent<DynamicComponent>(11);
                    content.AddAttribute(12, "Type", componentType);
                    content.CloseComponent();
                }
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
