/*
 * Holds the theme's shared client-side state: reactive properties for user balance, games
 * catalogue, current page, site and menu, plus in-memory dictionaries of pages and content.
 * Components read the read-only reactive views, and the setter methods push new values so that
 * subscribers react to changes. RefreshUser and GetCasinoGames fetch from the API through caching
 * layers and publish what they get into their properties. SetPage, SetSite and SetMenu publish
 * values supplied by callers. Every reactive property is registered with DisposeWith, so disposing
 * the store disposes it too.
 */
using System.Collections.Concurrent;

using Blazor.Analytics;

using Flurl.Http;

using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Logging;

using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Sites;
using Peldevio.Gambling.Models;
using Peldevio.Gaming.Gateway;

using Reactive.Bindings;
using Reactive.Bindings.Notifiers;

using Tjt;
using Tjt.AspNetCore.Components.Web.Http;
using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.Caching;

namespace Peldevio.Gambling.Public.Themes.Basic.Stores
{
    /// <summary>
    /// Represents the application store.
    /// </summary>
    public partial class AppStore : DisposableObject, IAppStore
    {
        private readonly IHttpClientProxy _http;
        private readonly ReactivePropertySlim<UserBalance> _userBalance;
        private readonly ReactivePropertySlim<GamesDescriptor> _casinoDescriptor;
        private readonly ReactivePropertySlim<RoutedContentBaseDto> _currentPage;
        private readonly ReactivePropertySlim<GamblingSiteDto?> _site;
        private readonly ReactivePropertySlim<NavigationDto?> _menu;

        /// <summary>
        /// Gets the state service.
        /// </summary>
        protected IStateService StateService { get; }

        /// <inheritdoc />
        public INavigationState Navigation { get; }

        /// <summary>
        /// Gets the cache.
        /// </summary>
        protected ICacheManager CacheManager { get; }

        ///<inheritdoc />
        public IReadOnlyReactiveProperty<UserBalance> UserBalance => _userBalance;

        /// <inheritdoc />
        public IReadOnlyReactiveProperty<GamesDescriptor> CasinoDescriptor => _casinoDescriptor;

        /// <inheritdoc />
        public BooleanNotifier ShowFooter { get; }

        /// <inheritdoc />
        public BooleanNotifier ShowSidebar { get; }

        /// <inheritdoc />
        public IReadOnlyReactiveProperty<RoutedContentBaseDto> CurrentPage => _currentPage;

        /// <inheritdoc />
        public IReadOnlyReactiveProperty<GamblingSiteDto?> Site => _site;

        /// <inheritdoc />
        public IReadOnlyReactiveProperty<NavigationDto?> Menu => _menu;

        /// <summary>
        /// Pages keyed by slug, with a null or empty slug stored under "home". SetPage and
        /// CachePage fill it and ClearPages empties it.
        /// </summary>
        private ConcurrentDictionary<string, RoutedContentBaseDto> _pages = new();

        /// <summary>
        /// Generic content keyed by TypeId. A later SetContent with the same TypeId replaces the
        /// earlier entry.
        /// </summary>
        private ConcurrentDictionary<string, GenericContentDto> _contents = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="AppStore"/> class.
        /// </summary>
        /// <param name="http"></param>
        /// <param name="stateService"></param>
        /// <param name="navigation"></param>
        /// <param name="cacheManager"></param>
        public AppStore(IHttpClientProxy http, IStateService stateService, INavigationState navigation, ICacheManager cacheManager)
        {
            Navigation = navigation;
            CacheManager = cacheManager;

            _http = http;
            StateService = stateService;
            // The footer starts visible and the sidebar starts hidden.
            ShowFooter = new BooleanNotifier(true);
            ShowSidebar = new BooleanNotifier(false);

            // Default mode skips assignments of an equal value and replays the latest value to new
            // subscribers. The descriptor starts as an empty GamesDescriptor, while balance, site
            // and menu start as null.
            _casinoDescriptor = new ReactivePropertySlim<GamesDescriptor>(new GamesDescriptor(), ReactivePropertyMode.Default).DisposeWith(this);
            _userBalance = new ReactivePropertySlim<UserBalance>(null, ReactivePropertyMode.Default).DisposeWith(this);
            // None mode notifies on every assignment, including setting the same page again, and
            // gives late subscribers no replay of the current page.
            _currentPage = new ReactivePropertySlim<RoutedContentBaseDto>(null, ReactivePropertyMode.None).DisposeWith(this);
            _site = new ReactivePropertySlim<GamblingSiteDto?>(null, ReactivePropertyMode.Default).DisposeWith(this);
            _menu = new ReactivePropertySlim<NavigationDto?>(null, ReactivePropertyMode.Default).DisposeWith(this);
        }

        /// <inheritdoc />
        public async Task<UserBalance> RefreshUser(CancellationToken cancellationToken = default)
        {
            try
            {
                // The state service keyed "UserBalance" either supplies a stored value or runs the
                // factory. The factory posts an empty JSON object and asks for five-second memory
                // caching on the request.
                _userBalance.Value = await StateService.GetOrAddValue("UserBalance", async () => await _http.Request("application-configuration/user-balance", "Api")
                    .ApplyMemoryCaching(new Microsoft.Extensions.Caching.Memory.MemoryCacheEntryOptions { AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(5) })
                    .PostJsonAsync(new { }, cancellationToken: cancellationToken)
                    .ReceiveJson<UserBalance>());

                return _userBalance.Value;
            }
            catch (Exception ex)
            {
                // On failure _userBalance keeps its previous value, and the caller gets a new
                // empty UserBalance instead.
                Logger.LogingException(ex);

                return new UserBalance();
            }
        }

        /// <inheritdoc />
        public async Task<GamesDescriptor> GetCasinoGames(CancellationToken cancellationToken = default)
        {
            var cache = CacheManager.GetCache<string, GamesDescriptor>("GamesDescriptor");
            // The five-hour expiry is set on the shared "GamesDescriptor" cache on every call,
            // before the lookup.
            cache.DefaultAbsoluteExpirationRelativeToNow = TimeSpan.FromHours(5);

            // Only a cache miss for the "all-casino" key runs the HTTP request.
            var result = await cache.GetAsync("all-casino", async () =>
            {
                try
                {
                    return await _http.Request("gaming/gateway/all-casino", "Api")
                    .GetJsonAsync<GamesDescriptor>(cancellationToken: cancellationToken);
                }
                catch (Exception ex)
                {
                    Logger.LogingException(ex);

                    // Errors are logged and turned into null, and that null becomes the published
                    // descriptor value.
                    return null!;
                }
            });

            // Under Default mode, assigning a value equal to the current one raises no
            // notification.
            _casinoDescriptor.Value = result;

            return _casinoDescriptor.Value;
        }

        /// <inheritdoc />
        public void SetContent<T>(T content) where T : GenericContentDto
        => _contents[content.TypeId] = content;

        /// <inheritdoc />
        public T? GetPage<T>(string slug) where T : RoutedContentBaseDto
        => _pages.GetValueOrDefault(string.IsNullOrEmpty(slug) ? "home" : slug, null) as T;

        /// <inheritdoc />
        public void SetPage<T>(T page) where T : RoutedContentBaseDto
        {
            // A null page is not cached, but it is still published below, which clears the current
            // page for subscribers.
            if (page != null)
            {
                // Example: a page whose Slug is "" is stored under "home", so GetPage called with
                // null or "" returns it.
                _pages[string.IsNullOrEmpty(page.Slug) ? "home" : page.Slug] = page;
            }
            _currentPage.Value = page;
        }

        /// <inheritdoc />
        public void SetSite(GamblingSiteDto? site)
        {
            _site.Value = site;
        }

        /// <inheritdoc />
        public void SetMenu(NavigationDto? menu)
        {
            _menu.Value = menu ?? new NavigationDto();
            // A culture whose name contains "tr" anywhere keeps the supplied PaymentProviders. Any
            // other culture, such as "en-US", has them replaced.
            if (!System.Globalization.CultureInfo.CurrentCulture.Name.Contains("tr", StringComparison.OrdinalIgnoreCase))
            {
                // Thirteen fixed keys become NamedParameter pairs of the key and the key plus
                // ".png". This runs after _menu.Value was assigned, so subscribers notified by
                // that assignment saw the earlier list, and no second notification follows.
                _menu.Value.PaymentProviders = new[] { "en_bch", "en_bitcoin", "en_bnb", "en_doge", "en_eth", "en_ltc", "en_usdt", "en_coinpay", "en_payment_icons_pix", "en_payment_icons_pm", "upi_india_payment", "indi_netbanking", "coinbase" }.Select(s => new Tjt.NamedParameter(s, s + ".png")).ToArray();
            }
        }

        /// <inheritdoc />
        public void CachePage<T>(T page) where T : RoutedContentBaseDto
        {
            // This works like SetPage but leaves CurrentPage untouched, and null pages are
            // ignored.
            if (page != null)
            {
                var slug = string.IsNullOrEmpty(page.Slug) ? "home" : page.Slug;
                _pages[slug] = page;
            }
        }

        /// <inheritdoc />
        public void ClearPages()
        => _pages.Clear();
    }
}
