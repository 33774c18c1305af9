/*
 * Renders a header bar that is hidden from the xl breakpoint up. It holds a menu button, a logo
 * link, either sign-in and register buttons or the balance, and a live-chat button. It also
 * renders a left-side temporary drawer with the user's greeting, balances, payment actions,
 * settings and logout. The drawer's visibility is the single `sidebarIsOpen` flag, which is
 * changed by `OpenPanel`, `ToggleNavMenu`, `PanelDismiss` and the drawer's own `OpenChanged`
 * callback. Balance pushes, menu changes and navigation each trigger a re-render, and navigation
 * also closes the drawer. Every action that opens a modal closes the drawer first, and all
 * subscriptions are registered with `DisposeWith(this)`.
 */
using System.Reactive.Linq;
using Microsoft.Extensions.Localization;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using OneOf;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using System.Security.Claims;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;
using Peldevio.Gambling.Services;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.WebAssembly.Theming;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Shared;

public class MainHeader : BaseTemplateView
{
    /// <summary>
    /// Bound to the drawer's `Open` parameter. Only `ToggleNavMenu` also writes it to
    /// `AppStore.ShowSidebar`; `OpenPanel`, `PanelDismiss` and `OpenChanged` change only this
    /// field.
    /// </summary>
    private bool sidebarIsOpen = false;

    /// <summary>
    /// Supplies the initial browser window size and a stream of resize events.
    /// </summary>
    [Inject] public IResizeListener Resize { get; set; }
    /// <summary>
    /// Flipped by `ToggleCollapse` and reset to false together with the drawer in `PanelDismiss`.
    /// </summary>
    private bool IsCollapseShown { get; set; } = false;
    /// <summary>
    /// Latest balance from the store; it can be null, so every read uses null-conditional access
    /// and a null amount renders as empty text.
    /// </summary>
    private UserBalance UserBalance { get; set; }

    /// <summary>
    /// Last known window size, overwritten on each resize event; updating it does not by itself
    /// trigger a re-render.
    /// </summary>
    private BrowserWindowSize Wnd { get; set; }


    protected override void OnInitialized()
    {
        // The store may push from outside the renderer's synchronization context, so the re-render
        // is marshalled through `InvokeAsync`.
        AppStore.UserBalance.Subscribe(s =>
        {
            UserBalance = s;
            InvokeAsync(StateHasChanged);
        }).DisposeWith(this);
        // Menu pushes carry nothing this header stores; they only force a re-render.
        AppStore.Menu.Subscribe(s => { InvokeStateHasChanged(); }).DisposeWith(this);
        base.OnInitialized();
    }

    protected override async Task OnInitializedAsync()
    {
        // Seeds the balance from the store's current value so the first render does not depend on
        // a push arriving.
        UserBalance = AppStore.UserBalance.Value;
        // The initial size is awaited before the resize stream is subscribed, so `Wnd` is set
        // before any update replaces it.
        Wnd = await Resize.GetBrowserWindowSize();
        Resize.OnResize().Subscribe(w => { Wnd = w; }).DisposeWith(this);
        // Every location change runs `OnLocationChanged`, which closes the drawer.
        Navigation.Location.Subscribe(OnLocationChanged).DisposeWith(this);
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Used by the drawer's close icon. It flips the flag and publishes the new value to
    /// `AppStore.ShowSidebar`.
    /// </summary>
    private void ToggleNavMenu()
    {
        sidebarIsOpen = !sidebarIsOpen;
        AppStore.ShowSidebar.Value = sidebarIsOpen;
    }

    private async Task OpenLogin()
    {
        // `PanelDismiss` completes synchronously, so the drawer flag is already false when the
        // sign-in modal is shown.
        await PanelDismiss();
        ModalService.Show<Public.Themes.Basic.Pages.Auth.SignInView>();
    }


    private async Task OpenRegister()
    {
        await PanelDismiss();
        ModalService.Show<Public.Themes.Basic.Pages.Auth.RegisterView>();
    }

    private async Task OpenDeposit()
    {
        await PanelDismiss();
        // Opens `PaymentModal` with an empty title and its `Action` parameter set to `Deposit`;
        // the withdraw variant below differs only in that value.
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters() { { nameof(PaymentModal.Action), PaymentAction.Deposit } });
    }

    private async Task OpenWithdraw()
    {
        await PanelDismiss();
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters() { { nameof(PaymentModal.Action), PaymentAction.Withdraw } });
    }

    /// <summary>
    /// Resolves the auth service from `NonScopedServices` and signs out, then navigates home. If
    /// sign-out throws, navigation is skipped and the exception goes to `HandleErrorAsync`.
    /// </summary>
    private async Task LogoutAsync()
    {
        try
        {
            await NonScopedServices.GetService<IAuthService>().SignOutAsync();
            Navigation.NavigateToHome();
        }
        catch (Exception ex)
        {
            await HandleErrorAsync(ex);
        }
    }

    /// <summary>
    /// Opens the drawer from the header's menu button without publishing to `AppStore.ShowSidebar`.
    /// </summary>
    private void OpenPanel()
    {
        sidebarIsOpen = true;
    }

    /// <summary>
    /// Closes both the drawer and the collapse section, and returns a completed task so callers can
    /// await it like the other async steps.
    /// </summary>
    private Task PanelDismiss()
    {
        IsCollapseShown = sidebarIsOpen = false;
        return Task.CompletedTask;
    }

    private void ToggleCollapse()
    {
        IsCollapseShown = !IsCollapseShown;
    }

    /// <summary>
    /// The task returned by `PanelDismiss` is already complete, so discarding it loses nothing; the
    /// re-render is marshalled because location events may arrive off the renderer's context.
    /// </summary>
    private void OnLocationChanged(Flurl.Url url)
    {
        PanelDismiss();
        InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Re-renders so the `AuthorizeView` sections and the `CurrentUser`-based greeting reflect the
    /// new sign-in state.
    /// </summary>
    protected override Task AuthenticationChanged()
    {
        StateHasChanged();
        return base.AuthenticationChanged();
    }

    /// <summary>
    /// Sequence numbers are fixed constants that are unique across all render methods in this
    /// class, and Blazor's diffing depends on them staying stable per source position. The only
    /// computed ones are in `RenderBalanceRow`, which reserves a block of eight per row.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.AddAttribute(1, "class", "flex xl:hidden main-header main-header-fixed shadow-lg px-4 z-10");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "h-full flex items-center justify-between w-full gap-x-2 mx-auto xl:mx-0");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "flex items-center gap-x-4");
        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "type", "button");
        builder.AddAttribute(8, "class", "text-primary");
        // This button only opens the drawer; closing happens through the drawer itself or through
        // navigation.
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenPanel));
        builder.OpenComponent<Icon>(10);
        builder.AddAttribute(11, "Path", "fas fa-bars");
        builder.AddAttribute(12, "Size", "xl");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<NavLink>(13);
        // An empty `href` resolves to the app's base address, so the logo links home.
        builder.AddAttribute(14, "href", "");
        builder.AddAttribute(15, "class", "w-full");
        builder.AddAttribute(16, "ChildContent", new RenderFragment(RenderHeaderLogo));
        builder.CloseComponent();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "flex items-center gap-x-2");
        builder.OpenComponent<AuthorizeView>(19);
        // Both fragments ignore the authentication-state context and pick the markup by sign-in
        // state alone; the balance shown comes from the `UserBalance` field.
        builder.AddAttribute(20, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderHeaderSignedOut));
        builder.AddAttribute(21, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderHeaderBalance));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(22, "button");
        // `onclick` is passed as a string, so it is emitted as a plain HTML attribute that runs
        // the browser-side `openLiveChat()` function rather than a .NET callback.
        builder.AddAttribute(23, "onclick", "openLiveChat()");
        builder.OpenComponent<Icon>(24);
        builder.AddAttribute(25, "Path", GamblingIcons.Callcenter);
        builder.AddAttribute(26, "Color", "primary");
        builder.AddAttribute(27, "ViewBox", "0 0 24 24");
        builder.AddAttribute(28, "width", "35");
        builder.AddAttribute(29, "height", "35");
        builder.AddAttribute(30, "Size", "xl");
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // The drawer is temporary, 95% wide, anchored left and locks page scroll while open.
        builder.OpenComponent<InlineDrawer>(31);
        builder.AddAttribute(32, "LockScroll", true);
        builder.AddAttribute(33, "Elevation", 0);
        builder.AddAttribute(34, "Anchor", Anchor.Left);
        // The cast picks the string branch of the `OneOf` width parameter.
        builder.AddAttribute(35, "Width", (OneOf<string, int?>)"95%");
        builder.AddAttribute(36, "Variant", DrawerVariant.Temporary);
        builder.AddAttribute(37, "Open", sidebarIsOpen);
        // Two-way binding: when the drawer reports a change, for example `open` set to false, the
        // flag follows. This path does not update `AppStore.ShowSidebar`.
        builder.AddAttribute(38, "OpenChanged", EventCallback.Factory.Create<bool>(this, open => sidebarIsOpen = open));
        builder.AddAttribute(39, "ChildContent", new RenderFragment(RenderDrawer));
        builder.CloseComponent();
    }

    private void RenderHeaderLogo(RenderTreeBuilder builder)
    {
        // If any link in `Site` → `Logo` → `Media` → `PublicUrl` is null or the URL is empty,
        // nothing is rendered and the home link has no content.
        var logoUrl = AppStore.Site.Value?.Logo?.Media?.PublicUrl;
        if (string.IsNullOrEmpty(logoUrl))
            return;

        builder.OpenComponent<Image>(40);
        builder.AddAttribute(41, "Src", logoUrl);
        builder.AddAttribute(42, "Alt", CurrentTenant.Name);
        builder.AddAttribute(43, "Height", (int?)60);
        builder.AddAttribute(44, "Width", (int?)100);
        builder.AddAttribute(45, "ObjectFit", ObjectFit.Cover);
        builder.AddAttribute(46, "Fluid", true);
        builder.CloseComponent();
    }

    private void RenderHeaderSignedOut(RenderTreeBuilder builder)
    {
        builder.OpenElement(47, "button");
        builder.AddAttribute(48, "type", "button");
        builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenLogin));
        builder.AddAttribute(50, "class", "btn btn-primary truncate w-20 p-2");
        builder.AddContent(51, L["Login"]);
        builder.CloseElement();

        builder.OpenElement(52, "button");
        builder.AddAttribute(53, "type", "button");
        builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenRegister));
        builder.AddAttribute(55, "class", "btn btn-primary truncate w-20 p-2");
        builder.AddContent(56, L["Register"]);
        builder.CloseElement();
    }

    private void RenderHeaderBalance(RenderTreeBuilder builder)
    {
        builder.OpenElement(57, "span");
        builder.AddAttribute(58, "class", "text-primary");
        // Shows the total balance text; before any balance exists this adds no text.
        builder.AddContent(59, UserBalance?.TotalInitialBalance);
        builder.CloseElement();
    }

    private void RenderDrawer(RenderTreeBuilder builder)
    {
        // Supplies authentication state to the `AuthorizeView` inside the drawer content.
        builder.OpenComponent<CascadingAuthenticationState>(60);
        builder.AddAttribute(61, "ChildContent", new RenderFragment(RenderDrawerContent));
        builder.CloseComponent();
    }

    private void RenderDrawerContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "h-full flex flex-col overflow-y-auto scroll-smooth max-lg:scrollbar-none shadow-xl px-4");

        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "flex items-center p-2 relative");
        builder.OpenComponent<Image>(66);
        // Unlike the header logo, this image is rendered even when the URL is null.
        builder.AddAttribute(67, "Src", AppStore.Site.Value?.Logo?.Media?.PublicUrl);
        builder.AddAttribute(68, "Alt", CurrentTenant.Name);
        builder.AddAttribute(69, "Width", (int?)196);
        builder.AddAttribute(70, "Class", "absolute top-6 bg-pos-y-45 -translate-x-2/4 left-2/4");
        builder.AddAttribute(71, "ObjectFit", ObjectFit.Cover);
        builder.CloseComponent();
        builder.OpenElement(72, "i");
        builder.AddAttribute(73, "class", "fas fa-times text-3xl cursor-pointer p-4 ml-auto absolute -top-1 -right-4");
        builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
        builder.AddAttribute(75, "aria-label", "Close");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "flex items-center gap-x-2 pr-4 mt-20");
        builder.OpenComponent<CircleIcon>(78);
        builder.AddAttribute(79, "Icon", "fas fa-user");
        builder.AddAttribute(80, "Size", GamingIconSize.Xxl);
        builder.CloseComponent();
        builder.OpenElement(81, "h4");
        builder.AddAttribute(82, "class", "text-white text-center");
        builder.OpenElement(83, "span");
        builder.AddAttribute(84, "class", "text-pink-500");
        // Greets the signed-in user by user name and otherwise shows the tenant name.
        builder.AddContent(85, CurrentUser.IsAuthenticated ? CurrentUser.UserName : CurrentTenant.Name);
        builder.CloseElement();
        builder.AddContent(86, " ");
        builder.AddContent(87, L["Welcome"]);
        builder.CloseElement();
        builder.OpenElement(88, "div");
        builder.AddAttribute(89, "class", "ml-auto");
        builder.OpenComponent<LanguageSelector>(90);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<AuthorizeView>(91);
        builder.AddAttribute(92, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderDrawerSignedOut));
        builder.AddAttribute(93, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderDrawerAccount));
        builder.CloseComponent();

        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "flex justify-center my-5 space-x-4 py-4");
        builder.OpenComponent<SocialIcons>(96);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderDrawerSignedOut(RenderTreeBuilder builder)
    {
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "flex justify-center gap-x-4 my-4 px-6");
        builder.OpenElement(99, "button");
        builder.AddAttribute(100, "type", "button");
        builder.AddAttribute(101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenLogin));
        builder.AddAttribute(102, "class", "btn btn-primary min-w-[128px] truncate w-full");
        builder.AddContent(103, L["Login"]);
        builder.CloseElement();
        builder.OpenElement(104, "button");
        builder.AddAttribute(105, "type", "button");
        builder.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenRegister));
        builder.AddAttribute(107, "class", "btn btn-secondary min-w-[128px] truncate w-full");
        builder.AddContent(108, L["Register"]);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<SettingsMenu>(109);
        builder.CloseComponent();
    }

    private void RenderDrawerAccount(RenderTreeBuilder builder)
    {
        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "mt-6 mb-2 px-6 flex flex-col gap-y-2");

        // Each row consumes sequence offsets 0–6 from its base, so the bases step by 8: 112, 120,
        // 128, 136. The locked row then ends at 142, and the next element starts at 144.
        RenderBalanceRow(builder, 112, L["TotalBalance"], UserBalance?.TotalInitialBalance);
        RenderBalanceRow(builder, 120, L["RealBalance"], UserBalance?.Balance);
        RenderBalanceRow(builder, 128, L["BonusBalance"], UserBalance?.BonusBalance);
        // The locked row appears only when `Locked` is true; a null balance counts as not locked.
        if (UserBalance?.Locked ?? false)
        {
            RenderBalanceRow(builder, 136, L["LockedBalance"], UserBalance?.LockedMoney);
        }

        builder.OpenElement(144, "button");
        builder.AddAttribute(145, "type", "button");
        builder.AddAttribute(146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDeposit));
        builder.AddAttribute(147, "class", "btn btn-primary mt-4");
        builder.AddContent(148, L["Deposit"]);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(149, "div");
        builder.AddAttribute(150, "class", "flex flex-col");

        builder.OpenElement(151, "button");
        builder.AddAttribute(152, "type", "button");
        builder.AddAttribute(153, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenWithdraw));
        builder.AddAttribute(154, "class", "py-1 !no-underline h-full inline-flex items-center normal-case text-white");
        builder.OpenComponent<CircleIcon>(155);
        builder.AddAttribute(156, "Icon", "fa-solid fa-sack-dollar");
        builder.AddAttribute(157, "Size", GamingIconSize.Lg);
        builder.CloseComponent();
        builder.OpenElement(158, "span");
        builder.AddAttribute(159, "class", "ml-2");
        builder.AddContent(160, L["Withdrawal"]);
        builder.CloseElement();
        builder.CloseElement();

        // Inserts the rule as raw markup rather than as an element frame.
        builder.AddMarkupContent(161, "<hr>");

        builder.OpenComponent<SettingsMenu>(162);
        builder.CloseComponent();

        builder.OpenElement(163, "button");
        builder.AddAttribute(164, "type", "button");
        // Runs `LogoutAsync`. Failures are handled inside that method, so the click handler never
        // receives the exception.
        builder.AddAttribute(165, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LogoutAsync));
        builder.AddAttribute(166, "class", "!no-underline flex items-center gap-x-4 block px-4 py-2 hover:text-secondary transition");
        builder.AddAttribute(167, "role", "menuitem");
        builder.AddAttribute(168, "tabindex", "-1");
        builder.OpenComponent<Icon>(169);
        builder.AddAttribute(170, "Path", "fa-solid fa-arrow-right-from-bracket");
        builder.AddAttribute(171, "Color", "primary");
        builder.AddAttribute(172, "Size", "lg");
        builder.AddAttribute(173, "width", "28");
        builder.AddAttribute(174, "height", "28");
        builder.AddAttribute(175, "fill", "currentColor");
        builder.CloseComponent();
        builder.OpenElement(176, "span");
        builder.AddAttribute(177, "class", "text-white");
        builder.AddContent(178, L["Logout"]);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Writes one label/amount row using seven consecutive sequence numbers from `sequence`. For
    /// example, 120 gives the div 120, its class 121, the label span 122 and text 123, and the
    /// amount span 124, class 125 and text 126. A null amount leaves the amount span empty.
    /// </summary>
    private static void RenderBalanceRow(RenderTreeBuilder builder, int sequence, string label, string amount)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "flex justify-between");
        builder.OpenElement(sequence + 2, "span");
        builder.AddContent(sequence + 3, label);
        builder.CloseElement();
        builder.OpenElement(sequence + 4, "span");
        builder.AddAttribute(sequence + 5, "class", "text-primary");
        builder.AddContent(sequence + 6, amount);
        builder.CloseElement();
        builder.CloseElement();
    }

}
