/*
 * Root component of the theme that builds the application shell in code. It renders a theme
 * provider, popup, drawer, dialog, notification and layer hosts around an authorization-aware
 * router, and adds an analytics tracker and a connectivity display once their flags are set.
 * Initialization loads the theme manager and re-renders whenever its current theme changes. For
 * signed-in users it refreshes the user from the app store at start, on each authentication change
 * and every 20 seconds. After the first render it starts the module renderer and loads casino
 * games, and each navigation clears page and per-game state.
 */
using Blazor.Analytics.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.WebAssembly.Services;
using Microsoft.Extensions.Options;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using OneOf;
using Reactive.Bindings.Extensions;
using System.Reactive.Disposables;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Routing;
using Tjt.Modularity;

namespace Peldevio.Gambling.Public.Themes.Garnotix;

public class App : ComponentBase, IDisposable
{
    [Inject]
    private IModuleRender Application { get; set; }

    [Inject]
    private LazyAssemblyLoader AssemblyLoader { get; set; }

    [Inject]
    private IStateService StateService { get; set; }

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    [Inject]
    private IAppStore AppStore { get; set; }

    [Inject]
    private Tjt.AspNetCore.WebAssembly.Users.ICurrentUser CurrentUser { get; set; }

    [Inject]
    private Tjt.AspNetCore.WebAssembly.Settings.ISettingProvider SettingProvider { get; set; }

    [Inject]
    private ILogger<App> Logger { get; set; }

    [Inject]
    private IOptions<RouterOptions> RouterOptions { get; set; }

    [Inject] 
    private Tjt.AspNetCore.WebAssembly.Theming.IThemeManager ThemingManager { get; set; }
    
    /// <summary>
    /// Holds the theme-change and 20-second polling subscriptions so Dispose can end both at once;
    /// otherwise they would keep calling into a disposed component.
    /// </summary>
    private readonly CompositeDisposable _disposable = new();

    private List<System.Reflection.Assembly> _lazyLoadedAssemblies = new();

    /// <summary>
    /// Set in OnInitializedAsync; true only when the enabled setting is true and a tracking id has
    /// a value, and it decides whether BuildRenderTree adds NavigationTracker.
    /// </summary>
    private bool GoogleAnalyticsEnabled;
    
    /// <summary>
    /// Becomes true on the first OnAfterRenderAsync, so ConnectivityStatusDisplay is left out of
    /// the first render and can appear only in later ones.
    /// </summary>
    private bool Rendered { get; set; } = false;

    /// <summary>
    /// The providers are emitted as siblings before and after the router rather than wrapping it;
    /// only CascadingAuthenticationState wraps the router content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ThemeProvider>(0);
        // CurrentTheme is read on every render, and the theme subscription calls StateHasChanged
        // when it changes, so a new theme reaches ThemeProvider.
        builder.AddAttribute(1, "Theme", ThemingManager.CurrentTheme);
        builder.AddAttribute(2, "DefaultScrollbar", false);
        builder.CloseComponent();

        builder.OpenComponent<PopupProvider>(4);
        builder.CloseComponent();

        builder.OpenComponent<CascadingAuthenticationState>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(routerBuilder =>
        {
            routerBuilder.OpenComponent<Microsoft.AspNetCore.Components.Routing.Router>(8);
            // The assemblies come from RouterOptions as configured by the module, so routes are
            // looked up in the theme assembly and in the basic theme assembly.
            routerBuilder.AddAttribute(9, "AppAssembly", RouterOptions.Value.AppAssembly);
            routerBuilder.AddAttribute(10, "AdditionalAssemblies", RouterOptions.Value.AdditionalAssemblies);
            routerBuilder.AddAttribute(11, "PreferExactMatches", true);
            // Runs before each route change renders and clears the page and game state left by the
            // previous page.
            routerBuilder.AddAttribute(12, "OnNavigateAsync",
                EventCallback.Factory.Create<NavigationContext>(this, OnNavigateAsync));
            routerBuilder.AddAttribute(13, "Found", (RenderFragment<RouteData>)(routeData => routeBuilder =>
            {
                // Authorization failures render Unauthorized and pending checks render the spinner
                // below, both inside MainLayout.
                routeBuilder.OpenComponent<AuthorizeRouteView>(14);
                routeBuilder.AddAttribute(15, "RouteData", routeData);
                routeBuilder.AddAttribute(16, "DefaultLayout", typeof(Shared.MainLayout));
                routeBuilder.AddAttribute(17, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => contentBuilder =>
                {
                    contentBuilder.OpenComponent<Basic.Shared.Errors.Unauthorized>(18);
                    contentBuilder.CloseComponent();
                }));
                routeBuilder.AddAttribute(19, "Authorizing", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(20, "div");
                    contentBuilder.AddAttribute(21, "class", "main-content-full");
                    contentBuilder.OpenElement(22, "div");
                    contentBuilder.AddAttribute(23, "class", "flex flex-col justify-center my-5");
                    contentBuilder.OpenElement(24, "div");
                    contentBuilder.AddAttribute(25, "class", "loader");
                    contentBuilder.OpenComponent<CircleFade>(26);
                    contentBuilder.AddAttribute(27, "Color", "var(--palette-primary)");
                    contentBuilder.AddAttribute(28, "Size", "60px");
                    contentBuilder.AddAttribute(29, "Center", true);
                    contentBuilder.CloseComponent();
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }));
                routeBuilder.CloseComponent();
            }));
            routerBuilder.AddAttribute(30, "NotFound", (RenderFragment)(notFoundBuilder =>
            {
                // Unmatched URLs still get MainLayout, with PageNotFound centred in the content
                // area.
                notFoundBuilder.OpenComponent<LayoutView>(31);
                notFoundBuilder.AddAttribute(32, "Layout", typeof(Shared.MainLayout));
                notFoundBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(34, "div");
                    contentBuilder.AddAttribute(35, "class", "px-4 w-full h-full flex flex-col items-center relative justify-center gap-y-4");
                    contentBuilder.OpenComponent<Basic.Shared.Errors.PageNotFound>(36);
                    contentBuilder.CloseComponent();
                    contentBuilder.CloseElement();
                }));
                notFoundBuilder.CloseComponent();
            }));
            routerBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<DrawerContainer>(38);
        builder.CloseComponent();

        builder.OpenComponent<DialogProvider>(40);
        builder.AddAttribute(41, "FullWidth", (bool?)true);
        builder.AddAttribute(42, "MaxWidth", (OneOf<int?, string>)"lg");
        builder.AddAttribute(43, "CloseButton", (bool?)true);
        builder.AddAttribute(44, "NoHeader", (bool?)false);
        builder.AddAttribute(45, "Position", (DialogPosition?)default(DialogPosition));
        builder.CloseComponent();

        builder.OpenComponent<Notification>(47);
        builder.CloseComponent();

        builder.OpenComponent<LayerHost>(49);
        builder.CloseComponent();

        // The flag is set after awaited calls in OnInitializedAsync, so the tracker appears only
        // in a render that follows the settings being read.
        if (GoogleAnalyticsEnabled)
        {
            builder.OpenComponent<NavigationTracker>(50);
            builder.CloseComponent();
        }

        if (Rendered)
        {
            builder.OpenComponent<Basic.Shared.ConnectivityStatusDisplay>(51);
            builder.CloseComponent();
        }
    }
    
    /// <summary>
    /// Resets the store's current page to null and strips OnClick, OnClickFun and ThumbUrl from
    /// every game in the casino descriptor, so handlers and thumbnails from the previous page do
    /// not carry over. Any exception is logged by message only, and navigation always continues
    /// because a completed task is returned.
    /// </summary>
    private Task OnNavigateAsync(NavigationContext args)
    {
        try
        {
            AppStore.SetPage<Cms.Models.RoutedContentBaseDto>(null);
            foreach (var g in AppStore.CasinoDescriptor.Value.Games)
            {
                g.OnClick = null;
                g.OnClickFun = null;
                g.ThumbUrl = null;
            }
        }
        catch(Exception e)
        {
            Logger.LogError("Error: {Message}", e.Message);
        }

        return Task.CompletedTask;
    }

    protected override async Task OnInitializedAsync()
    {
        // The theme manager is initialized first because both the subscription and the render tree
        // read its CurrentTheme.
        await ThemingManager.InitializeAsync();
        // With the second argument true, the current theme is pushed at subscription, so one
        // re-render follows at once. InvokeAsync runs StateHasChanged on the renderer's context
        // wherever the notification comes from.
        ThemingManager.ObserveProperty(d => d.CurrentTheme, true)
            .Subscribe(s =>
            {
                InvokeAsync(StateHasChanged);
            })
            .DisposeWith(_disposable);

        // Both settings must hold; because && short-circuits, the tracking id is only checked when
        // the enabled flag is true.
        GoogleAnalyticsEnabled = await SettingProvider.IsTrueAsync("GoogleAnalyticsEnabled") &&
            await SettingProvider.HasValueAsync("GoogleAnalyticsTrackingId");


        // Subscribed before the initial refresh so sign-ins during the rest of startup still
        // trigger a refresh; the handler is removed in Dispose.
        AuthenticationStateProvider.AuthenticationStateChanged += AuthenticationStateChanged;

        if (CurrentUser.IsAuthenticated)
        {
            await RefreshAsync();
        }

        // Polls every 20 seconds for the component's lifetime and refreshes only while signed in;
        // the subscription goes into _disposable so Dispose stops it.
        Observable.Interval(TimeSpan.FromSeconds(20))
            .SubscribeAsync(async _ =>
            {
                if (CurrentUser.IsAuthenticated)
                {
                    await RefreshAsync();
                }
            })
            .DisposeWith(_disposable);

    }

    /// <summary>
    /// Does work only on the first render. It sets Rendered, runs the module renderer, adds a
    /// debug-screens class to the body when debug logging is on, refreshes a signed-in user and
    /// loads casino games. Exceptions are written to the console, and the base call still runs.
    /// </summary>
    protected async override Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            if (firstRender)
            {
                Rendered = true;
                await Application.RenderAsync(firstRender);

                if (Logger.IsEnabled(LogLevel.Debug))
                {
                    ServiceProvider.GetRequiredService<Tjt.AspNetCore.Components.Web.JSInterop.IJSRunner>().
                        AddClassAsync("body", "debug-screens");
                }

                // A signed-in start therefore calls RefreshUser here as well as in
                // OnInitializedAsync.
                if (CurrentUser.IsAuthenticated)
                {
                    await AppStore.RefreshUser();
                }
                // Games are loaded for every visitor, signed in or not.
                await AppStore.GetCasinoGames();
            }

        }
        catch(Exception e)
        {
            Console.WriteLine(e.Message);
        }
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Awaits the new authentication state and refreshes only when the identity is authenticated,
    /// so sign-outs do nothing here; a missing identity counts as not authenticated.
    /// </summary>
    private async void AuthenticationStateChanged(Task<AuthenticationState> task)
    {
        if ((await task).User.Identity?.IsAuthenticated ?? false )
        {
            await RefreshAsync();
        }
    }

    /// <summary>
    /// Startup, authentication changes and the 20-second poll all route their user refresh through
    /// here.
    /// </summary>
    private async Task RefreshAsync()
    {
        await AppStore.RefreshUser();
    }

    /// <summary>
    /// Removing the handler is needed because the provider would otherwise keep a reference to this
    /// component; disposing _disposable ends both subscriptions.
    /// </summary>
    public void Dispose()
    {
        AuthenticationStateProvider.AuthenticationStateChanged -= AuthenticationStateChanged;

        _disposable.Dispose();
    }
}
