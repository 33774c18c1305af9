using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Sites;
using Peldevio.Gambling.Models;
using Peldevio.Gaming.Gateway;

using Reactive.Bindings;
using Reactive.Bindings.Notifiers;

using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.Caching;

namespace Peldevio.Gambling.Public.Themes.Basic.Stores
{
    /// <summary>
    /// Represents the application store.
    /// </summary>
    public interface IAppStore
    {
        /// <summary>
        /// The provider sprite path.
        /// </summary>
        public const string providers = "/img/providers.svg?v1";

        /// <summary>
        /// Gets the navigation state.
        /// </summary>
        INavigationState Navigation { get; }

        /// <summary>
        /// Gets the cached <see cref="GamesDescriptor"/>.
        /// </summary>
        IReadOnlyReactiveProperty<GamesDescriptor> CasinoDescriptor { get; }

        /// <summary>
        /// Gets the current page.
        /// </summary>
        IReadOnlyReactiveProperty<RoutedContentBaseDto> CurrentPage { get; }

        /// <summary>
        /// Gets the footer notifier.
        /// </summary>
        BooleanNotifier ShowFooter { get; }

        /// <summary>
        /// Gets the sidebar notifier.
        /// </summary>
        BooleanNotifier ShowSidebar { get; }

        /// <summary>
        /// Gets the <see cref="GamblingSiteDto"/> reactive property.
        /// </summary>
        IReadOnlyReactiveProperty<GamblingSiteDto?> Site { get; }

        /// <summary>
        /// Gets the <see cref="UserBalance"/> reactive property.
        /// </summary>
        IReadOnlyReactiveProperty<UserBalance> UserBalance { get; }

        /// <summary>
        /// Gets the <see cref="NavigationDto"/> reactive property.
        /// </summary>
        IReadOnlyReactiveProperty<NavigationDto?> Menu { get; }

        /// <summary>
        /// Gets all casino games.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<GamesDescriptor> GetCasinoGames(CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the generic content.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type"></param>
        /// <returns></returns>
        T GetContent<T>(string type) where T : GenericContentDto;

        /// <summary>
        /// Gets the page by slug.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="slug"></param>
        /// <returns></returns>
        T GetPage<T>(string slug) where T : RoutedContentBaseDto;

        /// <summary>
        /// Refreshes the user.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<UserBalance> RefreshUser(CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the generic content into the cache.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="content"></param>
        /// <returns></returns>
        void SetContent<T>(T content) where T : GenericContentDto;

        /// <summary>
        /// Sets the page instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="page"></param>
        void SetPage<T>(T page) where T : RoutedContentBaseDto;

        /// <summary>
        /// Sets the <see cref="Cms.Sites.GamblingSiteDto"/>.
        /// </summary>
        /// <param name="site"></param>
        void SetSite(GamblingSiteDto? site);

        /// <summary>
        /// Sets the site menu.
        /// </summary>
        /// <param name="menu"></param>
        void SetMenu(NavigationDto? menu);

        /// <summary>
        /// Clears the cache.
        /// </summary>
        void ClearPages();

        /// <summary>
        /// Caches the page instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="page"></param>
        void CachePage<T>(T page) where T : RoutedContentBaseDto;

        /// <summary>
        /// Gets the payment provider mapping.
        /// </summary>
        static Dictionary<string, string> PaymentProviders { get; } = new Dictionary<string, string>()
        {
            ["visa"] = "/img/payments.svg#svg-visa",
            ["mastercard"] = "/img/payments.svg#svg-mastercard",
            ["skrill"] = "/img/payments.svg#svg-skrill",
            ["neteller"] = "/img/payments.svg#svg-neteller",
            ["ezw"] = "/img/payments.svg#svg-ezw",
            ["neosurf"] = "/img/payments.svg#svg-neosurf",
            ["astropay2"] = "/img/payments.svg#svg-astropay2",
            ["flexepin"] = "/img/payments.svg#svg-flexepin",
            ["cashtocode"] = "/img/payments.svg#svg-cashtocode",
            ["interac"] = "/img/payments.svg#svg-interac",
            ["jeton"] = "/img/payments.svg#svg-jeton",
            ["multibanco"] = "/img/payments.svg#svg-multibanco",
            ["ecopayz"] = "/img/payments.svg#svg-ecopayz",
            ["banktransfer"] = "/img/payments.svg#svg-banktransfer",
            ["paysafecard"] = "/img/payments.svg#svg-paysafecard",
            ["ripple"] = "/img/payments.svg#svg-ripple",
            ["bitcoin"] = "/img/payments.svg#svg-bitcoin",
            ["ethereum"] = "/img/payments.svg#svg-ethereum",
            ["litecoin"] = "/img/payments.svg#svg-litecoin",
            ["tether"] = "/img/payments.svg#svg-tether",
            ["payop"] = "/img/payments.svg#svg-payop"
        };

        /// <summary>
        /// Gets the provider logo.
        /// </summary>
        static Dictionary<string, string> GamingProviders { get; } = new Dictionary<string, string>()
        {
            ["LiveGames"] = "/img/providers.svg?v1#svg-livegamesio",
            ["BetGames"] = "/img/providers.svg?v1#svg-betgames",
            ["Luckit"] = "/img/providers.svg?v1#svg-luckit",
            ["Microgaming"] = "/img/providers.svg?v1#svg-microgaming",
            ["NetEnt"] = "/img/providers.svg?v1#svg-netent",
            ["Evolution"] = "/img/providers.svg?v1#svg-evolution",
            ["Pragmatic"] = "/img/providers.svg?v1#svg-pragmatic",
            ["Red Tiger"] = "/img/providers.svg?v1#svg-redtiger",
            ["Nolimit City"] = "/img/providers.svg?v1#svg-nolimitcity",
            ["3 Oaks"] = "/img/providers.svg?v1#svg-3oaks",
            ["BigTimeGaming"] = "/img/providers.svg?v1#svg-bigtimegaming",
            ["Spinomenal"] = "/img/providers.svg?v1#svg-spinomenal",
            ["Quickspin"] = "/img/providers.svg?v1#svg-quickspin",
            ["Yggdrasil"] = "/img/providers.svg?v1#svg-yggdrasil",
            ["Playson"] = "/img/providers.svg?v1#svg-playson",
            ["Habanero"] = "/img/providers.svg?v1#svg-habanero",
            ["Wazdan"] = "/img/providers.svg?v1#svg-wazdan",
            ["Tomhorn"] = "/img/providers.svg?v1#svg-tomhorn",
            ["ELK"] = "/img/providers.svg?v1#svg-elk",
            ["Endorphina"] = "/img/providers.svg?v1#svg-endorphina",
            ["Gamomat"] = "/img/providers.svg?v1#svg-gamomat",
            ["iSoftBet"] = "/img/providers.svg?v1#svg-isoftbet",
            ["Blueprint"] = "/img/providers.svg?v1#svg-blueprint",
            ["Betsoft"] = "/img/providers.svg?v1#svg-betsoft",
            ["1x2 Gaming"] = "/img/providers.svg?v1#svg-1x2gaming",
            ["BGaming"] = "/img/providers.svg?v1#svg-bgaming",
            ["Platipus"] = "/img/providers.svg?v1#svg-platipus",
            ["Fantasma"] = "/img/providers.svg?v1#svg-fantasma",
            ["Mr Slotty"] = "/img/providers.svg?v1#svg-mrslotty",
            ["Mancala"] = "/img/providers.svg?v1#svg-mancala",
            ["Kalamba"] = "/img/providers.svg?v1#svg-kalamba",
            ["Atmosphera"] = "/img/providers.svg?v1#svg-atmosphera",
            ["Swintt"] = "/img/providers.svg?v1#svg-swintt",
            ["Lucky Streak"] = "/img/providers.svg?v1#svg-luckystreak",
            ["Kagaming"] = "/img/providers.svg?v1#svg-kagaming",
            ["Absolutely Live Gaming"] = "/img/providers.svg?v1#svg-absolutelylivegaming",
            ["Felix Gaming"] = "/img/providers.svg?v1#svg-felixgaming",
            ["Booming Games"] = "/img/providers.svg?v1#svg-boominggames",
            ["Belatra"] = "/img/providers.svg?v1#svg-belatra",
            ["GreenJade"] = "/img/providers.svg?v1#svg-greenjade",
            ["Amatic"] = "/img/providers.svg?v1#svg-amatic",
            ["Fazi"] = "/img/providers.svg?v1#svg-fazi",
            ["Kiron"] = "/img/providers.svg?v1#svg-kiron",
            ["LeapGaming"] = "/img/providers.svg?v1#svg-leapgaming",
            ["IronDogStudio"] = "/img/providers.svg?v1#svg-irondogstudio",
            ["TVBet"] = "/img/providers.svg?v1#svg-tvbet",
            ["GoldenRace"] = "/img/providers.svg?v1#svg-goldenrace",
            ["Leander"] = "/img/providers.svg?v1#svg-leander",
            ["Bet2Tech"] = "/img/providers.svg?v1#svg-bet2tech",
            ["Nucleus"] = "/img/providers.svg?v1#svg-nucleus",
            ["Caleta"] = "/img/providers.svg?v1#svg-caleta",
            ["GoldenHero"] = "/img/providers.svg?v1#svg-goldenhero",
            ["Givme"] = "/img/providers.svg?v1#svg-givme",
            ["EAGaming"] = "/img/providers.svg?v1#svg-eagaming",
            ["Spearhead"] = "/img/providers.svg?v1#svg-spearhead",
            ["Push Gaming"] = "/img/providers.svg?v1#svg-pushgaming",
            ["ORYX"] = "/img/providers.svg?v1#svg-oryx",
            ["Mascot"] = "/img/providers.svg?v1#svg-mascot",
            ["XProgaming"] = "/img/providers.svg?v1#svg-xprogaming",
            ["Vivogaming"] = "/img/providers.svg?v1#svg-vivogaming",
            ["Thunderkick"] = "/img/providers.svg?v1#svg-thunderkick",
            ["Spinmatic"] = "/img/providers.svg?v1#svg-spinmatic",
            ["RedRake"] = "/img/providers.svg?v1#svg-redrake",
            ["Playtech"] = "/img/providers.svg?v1#svg-playtech",
            ["Merkur"] = "/img/providers.svg?v1#svg-merkur",
            ["Ezugi"] = "/img/providers.svg?v1#svg-ezugi",
            ["Igrosoft"] = "/img/providers.svg?v1#svg-igrosoft",
            ["GameArt"] = "/img/providers.svg?v1#svg-gameart",
            ["Fugaso"] = "/img/providers.svg?v1#svg-fugaso",
            ["Dlv"] = "/img/providers.svg?v1#svg-dlv",
            ["Betsolutions"] = "/img/providers.svg?v1#svg-betsolutions",
            ["Real Dealer"] = "/img/providers.svg?v1#svg-realdealer",
            ["Rabcat"] = "/img/providers.svg?v1#svg-rabcat",
            ["Ainsworth"] = "/img/providers.svg?v1#svg-ainsworth",
            ["JustForTheWin"] = "/img/providers.svg?v1#svg-justforthewin",
            ["LightningBox"] = "/img/providers.svg?v1#svg-lightningbox",
            ["Foxium"] = "/img/providers.svg?v1#svg-foxium",
            ["RelaxGaming"] = "/img/providers.svg?v1#svg-relaxgaming",
            ["OneTouch"] = "/img/providers.svg?v1#svg-onetouch",
            ["Onlyplay"] = "/img/providers.svg?v1#svg-onlyplay",
            ["Charismatic"] = "/img/providers.svg?v1#svg-charismatic",
            ["NetGame"] = "/img/providers.svg?v1#svg-netgame",
            ["Revolver Gaming"] = "/img/providers.svg?v1#svg-revolvergaming",
            ["TrueLab"] = "/img/providers.svg?v1#svg-truelab",
            ["CT Interactive"] = "/img/providers.svg?v1#svg-ctinteractive",
            ["Evoplay"] = "/img/providers.svg?v1#svg-evoplay",
            ["Triple Cherry"] = "/img/providers.svg?v1#svg-triplecherry"
        };
    }
}
