/*
 * Builds the landing page from three game lists (top games, live games and live casino) that it
 * reads from the gaming gateway API through StateService.GetOrAddValue, with a 12-hour
 * memory-cache expiry on each request. Once the lists are loaded, every game gets click handlers
 * and a thumbnail URL based on the CDN setting. After rendering, a JavaScript slider starts on
 * #all-slider, and disposal stops it. Clicking a game sends a signed-out user to login, and a
 * signed-in user to a casino route.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.Web.Http;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages
{

    public partial class Index : ContentPage<LandingPageDto>, IAsyncDisposable
    {
        /// <summary>
        /// Defaults to "landing" when no Slug parameter is passed in.
        /// </summary>
        [Parameter]
        public override string Slug { get; set; } = "landing";

        GamesDescriptor TopGames { get; set; }
        GamesDescriptor LiveGames { get; set; }
        GamesDescriptor LiveCasino { get; set; }

        string[] SportIcons = new[] { "Football", "Basketball", "Tennis", "Voleyball", "Rugby", "Swimming", "Badminton", "Cycling" };

        protected override async Task OnInitAsync()
        {
            // Read before the lists are loaded and used only for thumbnail URLs; a null value
            // makes each thumbnail path begin with "/games/".
            var cdnUrl = await SettingProvider.GetOrNullAsync("CdnUrl");
            await base.OnInitAsync();

            TopGames = await StateService.GetOrAddValue("TopGames", async () =>
            {
                // AllowAnyHttpStatus stops non-success responses from throwing here, so the body
                // is still parsed as a GamesDescriptor.
                return await Http
                   .Request("gaming/gateway/top-games", "Api")
                   .SetQueryParam("size", 20, NullValueHandling.Remove)
                   .AllowAnyHttpStatus()
                   .ApplyMemoryCaching(new MemoryCacheEntryOptions
                   {
                       AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(12)
                   })
                   .GetJsonAsync<GamesDescriptor>(HttpCompletionOption.ResponseContentRead, cancellationToken: TokenSource.Token);
            });

            LiveGames = await StateService.GetOrAddValue("LiveGames", async () =>
            {
                return await Http
                   .Request("gaming/gateway/live-games", "Api")
                   .SetQueryParam("size", 20, NullValueHandling.Remove)
                   .AllowAnyHttpStatus()
                   .ApplyMemoryCaching(new MemoryCacheEntryOptions
                   {
                       AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(12)
                   })
                   .GetJsonAsync<GamesDescriptor>(HttpCompletionOption.ResponseContentRead, cancellationToken: TokenSource.Token);
            });

            LiveCasino = await StateService.GetOrAddValue("LiveCasino", async () =>
            {
                // Asks for up to 100 casino-type games so the per-provider trim below has enough
                // to draw from.
                GamesDescriptor resp = await Http
                    .Request("gaming/gateway/live-casino", "Api")
                    .SetQueryParam("size", 100, NullValueHandling.Remove)
                    .SetQueryParam("type", Peldevio.Gaming.Gateway.GamingGatewayType.Casino, NullValueHandling.Remove)
                    .AllowAnyHttpStatus()
                    .ApplyMemoryCaching(new MemoryCacheEntryOptions
                    {
                        AbsoluteExpirationRelativeToNow = TimeSpan.FromHours(12)
                    })
                    .GetJsonAsync<GamesDescriptor>(HttpCompletionOption.ResponseContentRead, cancellationToken: TokenSource.Token);

                // Keeps at most two games per provider, in first-seen order; for providers A, A,
                // A, B, C the result is A, A, B, C. This runs inside the factory, so the trimmed
                // list is the one that gets stored.
                resp.Games = new GameItemList(resp.Games.GroupBy(g => g.Provider).SelectMany(s => s.Take(2)).ToList());
                return resp;
            });

            // Each closure captures its own game, because a foreach variable is scoped to a single
            // iteration.
            foreach (var game in TopGames.Games
                .Concat(LiveGames.Games)
                .Concat(LiveCasino.Games))
            {
                game.OnClick = EventUtil.AsNonRenderingEventHandler(async () =>
                {
                    await OpenGameAsync(game);
                });
                // Same handler as OnClick but with fun set to true, which OpenGameAsync currently
                // ignores when choosing the route.
                game.OnClickFun = EventUtil.AsNonRenderingEventHandler(async () =>
                {
                    await OpenGameAsync(game, true);
                });
                // With Gateway "Evo" and Thumb "a.png", this yields cdnUrl followed by
                // "/games/evo/a.png".
                game.ThumbUrl = $"{cdnUrl}/games/{game.Gateway.ToLowerInvariant()}/{game.Thumb}";
            }

            // Deferred until after render because the slider script needs #all-slider in the DOM;
            // failures are logged instead of thrown.
            ExecuteAfterRender(async () =>
            {
                try
                {
                    await JSRunner.JsInvokeVoidAsync("startSliding", "#all-slider", 1, 10);
                }
                catch (Exception ex)
                {
                    Logger.LogingException(ex);
                }
            });
        }

        protected override async Task OnFirstAfterRenderAsync()
        {
            await base.OnFirstAfterRenderAsync();
        }

        protected virtual async Task OpenGameAsync(GameListInfo game, bool fun = false)
        {
            // Signed-out users are sent to login and never reach navigation.
            if (!CurrentUser.IsAuthenticated)
            {
                await OpenLogin();
                return;
            }
            // Live games go to the live casino list, and any other game goes to its
            // casino/{ServerId} path; the fun flag does not change the target.
            if (game.Type == GameDisplayType.Live)
            {
                await NavigateTo("live-casino");
            }
            else
            {
                await NavigateTo("casino".AppendPathSegment(game.ServerId));
            }


        }
        protected override async ValueTask DisposeAsync(bool disposing)
        {
            try
            {
                // Calls stopSliding only if the page rendered, because startSliding runs only
                // after render. A failure is logged so that base disposal still runs.
                if (disposing && Rendered)
                    await JSRunner.JsInvokeVoidAsync("stopSliding", "#all-slider");

            }
            catch (Exception ex)
            {
                Logger.LogingException(ex);
            }
            await base.DisposeAsync(disposing);
        }
    }
}
