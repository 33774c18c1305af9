/*
 * Lists the casino games of one gateway type and pages them on the client under provider, category
 * and search filters. On first prerender the games descriptor is fetched from the gaming gateway
 * API through StateService and filtered by display type. On init the games come from
 * AppStore.CasinoDescriptor instead, and each pushed descriptor regenerates the list. Generate
 * wires click handlers and thumbnail URLs, rebuilds the provider list and appends a page. Any
 * filter change resets paging, and LoadMoreAsync appends one filtered page per call until
 * StopLoading is set.
 */
using System.Extensions;
using System.Extensions.Collections.Generic;
using System.Reactive.Linq;
using Flurl;
using Flurl.Http;
using Flurl.Util;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages;

public abstract class BaseCasinoPage : BasePage
{
    /// <summary>
    /// StateService key for the fetched descriptor; it does not include GamingGatewayType.
    /// </summary>
    private const string Key           = "GamesDescriptor";
    protected     string CdnUrl        = default!;
    /// <summary>
    /// Index of the next page LoadMoreAsync appends; reset to 0 on a filter change or refresh.
    /// </summary>
    private       int    PageNumber;

    // The filter hands back the same list it changed, so these raise on every assignment, not only on a new list.
    protected readonly ReactiveProperty<List<string>> SelectedCategories = new(new List<string>(), ReactivePropertyMode.RaiseLatestValueOnSubscribe);
    protected readonly ReactiveProperty<List<string>> SelectedProviders  = new(new List<string>(), ReactivePropertyMode.RaiseLatestValueOnSubscribe);
    protected readonly ReactiveProperty<string?>      Search             = new();
    /// <summary>
    /// Picks the API endpoint and the Virtual/non-Virtual filter; a value with more than one flag
    /// selects all-casino and keeps every display type.
    /// </summary>
    protected abstract GamingGatewayType              GamingGatewayType { get; }

    /// <summary>
    /// Games appended per page; also sent as the pageSize query parameter.
    /// </summary>
    protected int                                 PageSize   = 50;

    /// <summary>
    /// Recomputed on each load from the filtered count and never below 1.
    /// </summary>
    private   int                                 TotalPages     = 1;
    protected List<string>                        Categories     { get; set; } = new();
    /// <summary>
    /// Snake is the snake-case form of a provider title, Camel the title as first seen in its
    /// case-insensitive group.
    /// </summary>
    protected List<(string Snake, string Camel)>  Providers      = new();
    protected List<GameListInfo>?                 Games          { get; set; }
    protected List<GameListInfo>                  PagedGames     { get; } = new();
    /// <summary>
    /// Set once PageNumber reaches TotalPages, so callers stop asking for more.
    /// </summary>
    protected bool                                StopLoading    { get; set; }
    private   bool                                IsMobile       { get; set; }

    protected override void OnInitialized()
    {
        // The two list filters raise their current values on subscription, so this can fire before
        // Games is loaded; LoadMoreAsync returns early in that case.
        SelectedProviders.ToUnit()
                         .Merge(SelectedCategories.ToUnit())
                         .Merge(Search.ToUnit())
                         .SubscribeAsync(async _ =>
                          {
                              // Reset first so the new filter result starts at page 0 instead of
                              // being appended after the pages already shown.
                              PageNumber = 0;
                              PagedGames.Clear();
                              await LoadMoreAsync(true);
                              await InvokeStateHasChanged();
                          })
                         .DisposeWith(this);

        base.OnInitialized();
    }

    protected override async Task OnFirstPrerenderAsync()
    {
        // Read before Generate, because thumbnail URLs are built from it.
        CdnUrl = (await SettingProvider.GetOrNullAsync("CdnUrl"))!;

        // Endpoint: several flags give all-casino, exactly Casino gives casino, anything else
        // gives live-casino; null query values are dropped.
        var gamesDescriptor = await StateService.GetOrAddValue(Key, async () => await Http.Request("gaming/gateway", "Api")
                                                                                          .AppendPathSegment(GamingGatewayType.MoreThanOneFlag() ? "all-casino" :
                                                                                                                 GamingGatewayType == GamingGatewayType.Casino
                                                                                                                     ? "casino"
                                                                                                                     : "live-casino")
                                                                                          .SetQueryParams(new
                                                                                           {
                                                                                               pageSize    = PageSize,
                                                                                               gatewayType = GamingGatewayType
                                                                                           }, NullValueHandling.Remove)
                                                                                          .GetJsonAsync<GamesDescriptor>(HttpCompletionOption
                                                                                                                             .ResponseContentRead, TokenSource.Token));

        // A single Casino flag keeps only Virtual games, any other single flag keeps only
        // non-Virtual ones, and with several flags neither condition holds so all games pass.
        Games = gamesDescriptor
                .Games.WhereIIf(!GamingGatewayType.MoreThanOneFlag() && GamingGatewayType == GamingGatewayType.Casino, w => w.Type == GameDisplayType.Virtual)
                .WhereIIf(!GamingGatewayType.MoreThanOneFlag() && GamingGatewayType != GamingGatewayType.Casino, w => w.Type != GameDisplayType.Virtual)
                .ToList();

        Categories = gamesDescriptor.Categories.Distinct().OrderBy(w => w).ToList();
        PageNumber = 0;

        await Generate();

        // When nothing is selected, categories equal to "Slot" ignoring case are preselected; they
        // are added in place, not by assigning Value, and apply from the next LoadMoreAsync call.
        if (SelectedCategories.Value.Count == 0) SelectedCategories.Value.AddRange(Categories.Where(w => w.OrdinalEquals("Slot", true)!));

        await base.OnFirstPrerenderAsync();
    }

    protected override async Task OnInitAsync()
    {
        CdnUrl = (await SettingProvider.GetOrNullAsync("CdnUrl"))!;

        await base.OnInitAsync();
        // Requests the games into AppStore; the subscription below receives them through
        // CasinoDescriptor.
        await AppStore.GetCasinoGames(default);

        AppStore.CasinoDescriptor.SubscribeAsync(async x =>
                 {
                     // Same display-type filtering as the prerender path, applied to every
                     // descriptor pushed.
                     Games = x.Games
                              .WhereIIf(!GamingGatewayType.MoreThanOneFlag() && GamingGatewayType == GamingGatewayType.Casino, w => w.Type == GameDisplayType.Virtual)
                              .WhereIIf(!GamingGatewayType.MoreThanOneFlag() && GamingGatewayType != GamingGatewayType.Casino, w => w.Type != GameDisplayType.Virtual)
                              .ToList();

                     // Refresh mode resets paging and rebuilds categories from these games.
                     await Generate(true);
                     await InvokeStateHasChanged();
                 })
                 .DisposeWith(this);

        if (SelectedCategories.Value.Count == 0) SelectedCategories.Value.AddRange(Categories.Where(w => w.OrdinalEquals("Slot", true)!));
    }

    protected virtual async Task Generate(bool isRefreshed = false)
    {
        // Games must be set before this is called.
        foreach (var game in Games!)
        {
            // Non-rendering handlers open the modal without re-rendering this page; OnClickFun
            // opens the same game in fun mode.
            game.OnClick    = EventUtil.AsNonRenderingEventHandler(() => OpenGameAsync(game));
            game.OnClickFun = EventUtil.AsNonRenderingEventHandler(() => OpenGameAsync(game, true));

            // For example Gateway "AbC" and Thumb "t.png" give "{CdnUrl}/games/abc/t.png".
            game.ThumbUrl = $"{CdnUrl}/games/{game.Gateway.ToLowerInvariant()}/{game.Thumb}";
        }

        // Cleared first so repeated calls don't duplicate providers.
        Providers.Clear();

        // Titles differing only in case, such as "ProvA" and "provA", form one group that keeps
        // the first title; games without a title are skipped.
        Providers.AddRange(Games.Where(w => w.ProviderTitle is not null)
                                .GroupBy(g => g.ProviderTitle.ToLowerInvariant())
                                .Select(s => (s.First().ProviderTitle.ToSnakeCase(), s.First().ProviderTitle))
                                .OrderBy(s => s)
                                .ToList());

        if (isRefreshed)
        {
            // Refreshed games restart paging from page 0 with an empty list, as a filter change does.
            PageNumber = 0;
            PagedGames.Clear();
            Categories.Clear();

            // Categories are uppercased here but not in the prerender path; LoadMoreAsync matches
            // them ignoring case, so both forms filter alike.
            var categories = Games.SelectMany(s => s.Categories)
                                  .Select(s => s.ToUpperInvariant())
                                  .Distinct()
                                  .OrderBy(o => o)
                                  .ToList();

            Categories.AddRange(categories);

            if (SelectedCategories.Value.Count == 0) SelectedCategories.Value.AddRange(categories.Where(w => w.OrdinalEquals("Slot", true)!));
        }

        // Appends the page at the current PageNumber: page 0 after a reset.
        await LoadMoreAsync(false);
    }

    protected virtual async Task OpenGameAsync(GameListInfo game, bool fun = false)
    {
        // Opens GameModal full screen with no title, passing the game, the gateway type and the
        // fun flag.
        await this.ShowDialogAsync<GameModal>(string.Empty,
                                              new DialogParameters
                                              {
                                                  { nameof(GameModal.Game), game },
                                                  {
                                                      "GatewayType"
                                                    , GamingGatewayType
                                                  },
                                                  {
                                                      "FunMode"
                                                    , fun
                                                  }
                                              },
                                              new DialogOptions { FullScreen = true });
    }

    protected virtual async Task LoadMoreAsync(bool isRefresh)
    {
        await Task.CompletedTask;

        // The filters raise their first values on subscription, before the games are loaded.
        if (Games is null) return;

        IsLoading.TurnOn();

        // An empty filter imposes no restriction; providers and categories match ignoring case,
        // and the search matches any part of the title.
        var list = Games!.WhereIIf(SelectedProviders.Value.Count > 0, w => SelectedProviders.Value.Contains(w.ProviderTitle, StringComparer.InvariantCultureIgnoreCase))
                         .WhereIIf(SelectedCategories.Value.Count                        > 0,
                                   w => SelectedCategories.Value.Any(s => w.Categories.Any(a => a.Equals(s, StringComparison.InvariantCultureIgnoreCase))))
                         .WhereIIf(!string.IsNullOrEmpty(Search.Value), w => w.Title.Contains(Search.Value!, StringComparison.InvariantCultureIgnoreCase))
                         .ToList();

        // For example 120 matching games with PageSize 50 give ceiling(2.4) = 3 pages; 0 games
        // give 0, raised to 1.
        TotalPages = Math.Max(Convert.ToInt32(Math.Ceiling((double)list.Count / PageSize)), 1);

        IsLoading.TurnOff();

        // Page 1 takes items 50 to 99; games whose FrontId is already in PagedGames are not added
        // again.
        PagedGames.AddIfNotContains(list.Skip(PageNumber * PageSize)
                                        .Take(PageSize), (x, y) => x.FrontId == y.FrontId);

        PageNumber++;
        // With 3 pages the third call leaves PageNumber at 3 and sets StopLoading; with no matches
        // the first call sets it.
        StopLoading = PageNumber >= TotalPages;
    }
}
