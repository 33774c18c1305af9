/*
 * Lays out the site's main page shell and loads the site and navigation data it needs. On init it
 * copies the footer and sidebar flags from AppStore, subscribes to their changes and to
 * authentication changes, and ties those subscriptions to this component with DisposeWith. It then
 * fetches the site and the navigation menu over HTTP through StateService and stores both in
 * AppStore. After the first render it can open the register dialog from the URL. Rendering waits
 * until AppStore holds a site.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Sites;
using Peldevio.Gambling.Public.Themes.Basic;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Public.Themes.Garnotix.Pages.Auth;
using Tjt;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.Components.WebAssembly.Security;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Shared
{
    public class MainLayout : BaseLayoutComponent
    {
        /// <summary>
        /// Copy of AppStore.ShowFooter, read by BuildRenderTree to show or hide the footer block.
        /// </summary>
        private bool _showFooter;
        private bool _showSidebar; 

        [Inject] protected IAppStore AppStore { get; set; }
        [Inject] protected IDialogService DialogService { get; set; }

        [Inject] protected IResizeListener ResizeListener { get; set; }

        protected override void OnInitialized()
        {
            // Seeding from the current values before subscribing lets the first render use the
            // right flags without waiting for a change.
            _showFooter = AppStore.ShowFooter.Value;
            _showSidebar = AppStore.ShowSidebar.Value; 

            AppStore.ShowFooter.Subscribe(show =>
            {
                _showFooter = show;
                StateHasChanged();
            }).DisposeWith(this);

            AppStore.ShowSidebar.Subscribe(show =>
            {
                _showSidebar = show;
                StateHasChanged();
            }).DisposeWith(this);  
            
            // Each authentication change reloads the navigation menu, since the menu can depend on
            // who is signed in.
            AuthenticationStateProvider.StateChanged().Subscribe(AuthenticationStateChanged).DisposeWith(this);

            base.OnInitialized();
        }

        protected override async Task OnInitializedAsync()
        {
            // A failed request is logged and yields default, so the page still renders with an
            // empty GamblingSiteDto set below.
            var site = await StateService.GetOrAddValue(nameof(GamblingSiteDto), async () =>
            {
                try
                {
                    return await Http.Request("sites/gambling", "Api")
                        .GetJsonAsync<GamblingSiteDto>();
                }
                catch (Exception ex)
                {
                    Logger.LogingException(ex); 
                    return default; 
                }
            });

            // The empty NavigationDto fallback makes sure AppStore always gets a menu here, even
            // when the load fails.
            var navigationMenu = await LoadNavigationMenuAsync() ?? new NavigationDto();
            AppStore.SetMenu(navigationMenu);
            // Setting a non-null site is what lets BuildRenderTree move past its early return.
            AppStore.SetSite(site ?? new GamblingSiteDto());
            await base.OnInitializedAsync();
        } 

        protected override void OnAfterRender(bool firstRender)
        {
            // Only the first render of a signed-out visitor is checked, so the dialog opens at
            // most once per layout instance.
            if (firstRender && !CurrentUser.IsAuthenticated)
            {
                if (Navigation.CurrentUrl.QueryParams.Contains("action:register"))
                {
                    DialogService.Show<RegisterDialog>();
                } 
            }
            base.OnAfterRender(firstRender); 
        }

        /// <summary>
        /// Waits for the new authentication state first, so the menu request runs after the change
        /// has finished. On failure the current menu is kept.
        /// </summary>
        async void AuthenticationStateChanged(Task<AuthenticationState> authTask)
        {
            await authTask;
            var navigationMenu = await LoadNavigationMenuAsync();
            if (navigationMenu != null)
            {
                AppStore.SetMenu(navigationMenu);
            }
        }

        private async Task<NavigationDto?> LoadNavigationMenuAsync()
        {
            // The menu goes through StateService under the key nameof(NavigationDto). The request
            // uses TokenSource.Token, so it can be cancelled.
            var data = await StateService.GetOrAddValue<NavigationDto?>(nameof(NavigationDto),
                async () =>
                {
                    try
                    {
                        return await Http.Request("content/navigation", "Api")
                            .GetJsonAsync<NavigationDto>(cancellationToken: TokenSource.Token);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogingException(ex);
                        return default;
                    }
                });
            
            if (data != null)
            {
                // The culture name is searched for "tr" as a substring, ignoring case. For "tr-TR"
                // the server's payment providers stay. For "en-US" they are replaced.
                if (!CultureInfo.CurrentCulture.Name.Contains("tr", StringComparison.OrdinalIgnoreCase))
                {
                    // Each of the 13 fixed names becomes a NamedParameter with the name and an
                    // image file, for example "en_eth" becomes ("en_eth", "en_eth.png").
                    data.PaymentProviders = new string[]
                        { "en_bch", "en_bitcoin", "en_bnb", "en_doge", "en_eth", "en_ltc", "en_usdt", "en_coinpay", "en_payment_icons_pix", "en_payment_icons_pm", "upi_india_payment", "indi_netbanking", "coinbase" }
                        .Select(s => new NamedParameter(s, $"{s}.png")).ToArray();
                }
            }
            return data;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders nothing until OnInitializedAsync has stored a site.
            if (AppStore.Site.Value == null)
            {
                return;
            }

            // The sequence numbers are fixed constants so Blazor's diffing can match the same tree
            // positions across renders.
            builder.OpenComponent<Seo>(0);
            builder.CloseComponent();
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "main-layout");
            builder.AddAttribute(3, "b-4337i1zc4v");
            builder.OpenComponent<MainHeader>(4);
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n        ");
            builder.OpenComponent<MainHeaderDesktop>(6);
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n        ");
            builder.OpenElement(8, "main");
            builder.AddAttribute(9, "class", "main grid xl:pb-0");
            builder.AddAttribute(10, "b-4337i1zc4v");
            // Body is wrapped in AppErrorBoundary and then ErrorRenderer, so failures in page
            // content are handled inside the layout shell.
            builder.OpenComponent<AppErrorBoundary>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(boundaryBuilder =>
            {
                boundaryBuilder.OpenComponent<ErrorRenderer>(13);
                boundaryBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.AddContent(15, Body);
                }));
                boundaryBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(16, "\r\n\r\n            ");
            builder.OpenElement(17, "div");
            // When _showFooter is false, the class becomes "mt-10 hidden ". The footer stays in
            // the tree and is only hidden.
            builder.AddAttribute(18, "class", "mt-10 " + (_showFooter ? "" : "hidden") + " ");
            builder.AddAttribute(19, "b-4337i1zc4v");
            builder.OpenComponent<FooterInfo>(20);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(21, "\r\n\r\n        ");
            // MainFooter is passed as the Matched content for the query "(max-width: 479.98px)",
            // which targets narrow viewports.
            builder.OpenComponent<ResizeQuery>(22);
            builder.AddAttribute(23, "Media", "(max-width: 479.98px)");
            builder.AddAttribute(24, "Matched", (RenderFragment)(footerBuilder =>
            {
                footerBuilder.OpenComponent<MainFooter>(25);
                footerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
