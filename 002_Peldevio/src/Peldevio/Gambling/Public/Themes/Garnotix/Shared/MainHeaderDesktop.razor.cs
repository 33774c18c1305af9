/*
 * Renders the desktop page header and a right-anchored account drawer from shared reactive state
 * in AppStore. On initialization the component subscribes to the balance and menu streams and
 * loads the main and "User" menus, and it reloads both menus whenever authentication changes.
 * After the first render, a window scroll stream switches the header between an absolute style and
 * a fixed, animated one. The header navigation is built by the recursive RenderMenuItem and
 * RenderMenuLink pair, which turns items with several children into hover dropdowns. The drawer's
 * open state lives in sidebarIsOpen, and each path that changes it also writes
 * AppStore.ShowSidebar so other parts of the app can observe it.
 */
using System.Reactive.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Services;
using OneOf;
using Tjt.AspNetCore.Components.Web.JSInterop;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using static Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers;
using static Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Shared;

/// <summary>
/// Markup is built by hand in BuildRenderTree and the Render* helpers. Each sequence number passed
/// to the builder must stay a constant tied to its call site, so the renderer's diff can match
/// frames between renders.
/// </summary>
public sealed class MainHeaderDesktop : BaseTemplateView
{
    /// <summary>
    /// True while the page is scrolled past the threshold checked in OnFirstAfterRenderAsync. Only
    /// the scroll subscription writes it, and only BuildRenderTree reads it, to pick the fixed
    /// header style.
    /// </summary>
    private bool _affixed;
    /// <summary>
    /// Holds RenderMenu as a delegate built once in the constructor, so every render passes the
    /// same RenderFragment instance into the menu container instead of creating a new one.
    /// </summary>
    private readonly RenderFragment _renderMenu;
    /// <summary>
    /// Latest balance pushed by AppStore.UserBalance. It is null until the first value arrives;
    /// until then the balance spans render empty and the locked row stays hidden.
    /// </summary>
    private UserBalance UserBalance { get; set; }

    public MainHeaderDesktop()
    {
        _renderMenu = RenderMenu;
    }
    
    /// <summary>
    /// Both subscriptions are set up before the menus load, so balance or menu pushes that arrive
    /// during the awaits already trigger re-renders. Each subscription is tied to this component
    /// through DisposeWith.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        AppStore.UserBalance
            .Subscribe(balance =>
            {
                UserBalance = balance;

                StateHasChanged();
            })
            .DisposeWith(this);

        // The menu store is read during rendering, because dropdowns append
        // AppStore.Menu.Value.Games, so a push from it only needs a re-render and not a reload.
        AppStore.Menu
            .Subscribe(s => InvokeStateHasChanged())
            .DisposeWith(this);
        
        // Fills Menu and ProfileMenu. Until this completes, Menu is null and the header renders
        // without its navigation container.
        await LoadMenuAsync();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// The scroll stream is attached only after the first render, once the page exists in the
    /// browser to be measured.
    /// </summary>
    protected override Task OnFirstAfterRenderAsync()
    {
        // The negated top of the reported bounding rect, truncated to int, becomes a scroll
        // offset. DistinctUntilChanged drops repeats, and Scan pairs each offset with the one
        // before it, seeded with (0, 0). For example, a first offset of 50 yields (0, 50), and a
        // following offset of 4 yields (50, 4).
        ScrollManager
            .OnScroll("window", new ScrollOptions { ReportRate = 100 })
            .Select(s => (int)s.FirstChildBoundingClientRect.Top * -1)
            .DistinctUntilChanged()
            .Scan((previous: 0, current: 0), (last, offset) => (last.current, offset))
            .Subscribe(x =>
            {
                // Only a crossing of 10 changes the flag, so further scrolling on the same side
                // causes no re-render. With the pairs above, (0, 50) sets _affixed to true and
                // (50, 4) sets it back to false.
                if (x.previous > 10 && x.current < 10)
                {
                    _affixed = false;
                    // The re-render is routed through InvokeAsync so it runs on the component's
                    // dispatcher.
                    InvokeAsync(StateHasChanged);
                }
                else if (x.previous < 10 && x.current > 10)
                {
                    _affixed = true;
                    InvokeAsync(StateHasChanged);
                }
            })
            .DisposeWith(this);
        
        return base.OnFirstAfterRenderAsync();
    }

    [Inject]
    private IMenuManager MenuManager { get; set; }
    
    [Inject]
    private UrlHelper UrlHelper { get; set; }

    private bool sidebarIsOpen;

    /// <summary>
    /// Both the header's bars icon and the drawer's close icon call this, so it flips the state
    /// instead of setting it.
    /// </summary>
    private void ToggleNavMenu()
    {
        // AppStore.RefreshUser is called only when a signed-in user opens the drawer. Closing the
        // drawer, or opening it as a guest, calls nothing.
        if (CurrentUser.IsAuthenticated && !sidebarIsOpen)
        {
            AppStore.RefreshUser();
        }

        sidebarIsOpen = !sidebarIsOpen;
        // Written after the local flag is flipped, so the store receives the new state.
        AppStore.ShowSidebar.Value = sidebarIsOpen;
    }
    
    /// <summary>
    /// Main navigation, loaded by LoadMenuAsync. RenderMenu dereferences it, so the container
    /// holding _renderMenu is rendered only once it is non-null.
    /// </summary>
    private ApplicationMenu Menu { get; set; }
    
    /// <summary>
    /// The menu named "User". Its visible items appear as links under the drawer's balances, and
    /// the withdrawal link is rendered only when this menu has at least one item.
    /// </summary>
    private ApplicationMenu ProfileMenu { get; set; }

    /// <summary>
    /// The two requests run one after the other. Menu is assigned before the second await, so a
    /// render in between can show the new main menu while ProfileMenu still holds its previous
    /// value or null.
    /// </summary>
    private async Task LoadMenuAsync()
    {
        Menu = await MenuManager.GetMainMenuAsync();
        ProfileMenu = await MenuManager.GetAsync("User");
    }

    private Task OpenLogin()
    {
        ModalService.Show<SignInView>();
        return Task.CompletedTask;
    }

    private Task OpenRegister()
    {
        ModalService.Show<RegisterView>();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Both payment entries open the same PaymentModal with an empty title; they differ only in the
    /// Action value passed through DialogParameters.
    /// </summary>
    private async Task OpenDeposit()
    {
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters
        {
            ["Action"] = Tjt.Payment.Gateway.WebAssembly.PaymentAction.Deposit
        });
    }

    private async Task OpenWithdraw()
    {
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters
        {
            ["Action"] = Tjt.Payment.Gateway.WebAssembly.PaymentAction.Withdraw
        });
    }
    /// <summary>
    /// The auth service is resolved from NonScopedServices at call time. On success, navigating to
    /// "" forces a full page load of the app base and replaces the current history entry. On
    /// failure, the exception goes to HandleErrorAsync and the page stays where it is.
    /// </summary>
    private async Task LogoutAsync()
    {
        try
        {
            await NonScopedServices.GetService<IAuthService>().SignOutAsync();
            Navigation.NavigateTo("", true, true);
        }
        catch (Exception e)
        {
            await HandleErrorAsync(e);
        }
        finally
        {
            // The drawer flag, and the store's copy of it, is cleared whether or not sign-out
            // succeeded.
            AppStore.ShowSidebar.Value = sidebarIsOpen = false;
        }
    }
    
    /// <summary>
    /// Sign-in or sign-out reloads both menus, then queues the re-render on the component's
    /// dispatcher through InvokeAsync.
    /// </summary>
    protected override async Task AuthenticationChanged()
    {
        await LoadMenuAsync();
        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The header is hidden below the xl breakpoint and otherwise sits absolutely over the
        // page. Once _affixed is true, the important-flagged background and fixed classes override
        // that, and AnimateBook adds a fast fade-in-down animation class.
        var headerCss = "hidden xl:flex absolute h-20 top-0 right-0 flex items-center left-0 px-8 p-2 gap-x-6 bg-black/40 shadow-lg z-10 transition " +
                        (_affixed
                            ? "!bg-background !fixed " + AnimateBook.Build(AnimateBook.Faster(AnimateBook.FadingEntrances.FadeInDown))
                            : "");

        __builder.OpenElement(0, "header");
        __builder.AddAttribute(1, "class", headerCss);

        __builder.OpenComponent<NavLink>(3);
        __builder.AddAttribute(4, "href", "");
        __builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderHeaderLogo);
        __builder.CloseComponent();

        // Guards RenderMenu, which reads Menu.Items without a null check.
        if (Menu is not null)
        {
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "container flex justify-between items-center");
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "class", "flex items-center justify-center gap-x-12 mx-auto");
            __builder.AddContent(18, _renderMenu);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.OpenComponent<LanguageSelector>(19);
        __builder.CloseComponent();

        __builder.OpenElement(21, "button");
        __builder.AddAttribute(22, "onclick", "openLiveChat()");
        __builder.OpenComponent<Icon>(24);
        __builder.AddAttribute(25, "Path", TypeCheck<string>(GamblingIcons.Callcenter));
        __builder.AddAttribute(26, "Class", "w-10 h-10 transition hover:text-primary");
        __builder.AddAttribute(27, "Color", "white");
        __builder.AddAttribute(28, "ViewBox", "0 0 24 24");
        __builder.AddAttribute(29, "width", "35");
        __builder.AddAttribute(30, "height", "35");
        __builder.AddAttribute(31, "Size", "lg");
        __builder.CloseComponent();
        __builder.CloseElement();

        // Only the Authorized fragment is supplied here, so guests see nothing in this slot. For
        // signed-in users, a null UserBalance leaves the span empty.
        __builder.OpenComponent<AuthorizeView>(33);
        __builder.AddAttribute(34, "Authorized", (RenderFragment<AuthenticationState>)(context => __builder2 =>
        {
            __builder2.OpenElement(35, "span");
            __builder2.AddAttribute(36, "class", "text-primary");
            __builder2.AddContent(38, UserBalance?.TotalInitialBalance);
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();

        // Menu toggle button. It is the last child of the header element, which is closed right
        // after it.
        __builder.OpenElement(40, "a");
        __builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
        __builder.AddAttribute(42, "class", "text-2xl cursor-pointer text-primary");
        __builder.AddAttribute(43, "aria-current", "page");
        __builder.AddMarkupContent(45, "<i class=\"fas fa-bars\"></i>");
        __builder.CloseElement();
        __builder.CloseElement();

        // The drawer's Open value is read from sidebarIsOpen on each render, so ToggleNavMenu and
        // LogoutAsync only need to change the field for the drawer to open or close.
        __builder.OpenComponent<InlineDrawer>(47);
        __builder.AddAttribute(48, "DisableOverlay", TypeCheck<bool>(true));
        __builder.AddAttribute(49, "Elevation", TypeCheck<int>(0));
        __builder.AddAttribute(50, "Anchor", TypeCheck<Anchor>(Anchor.Right));
        __builder.AddAttribute(51, "Width", TypeCheck<OneOf<string, int?>>((int?)400));
        __builder.AddAttribute(52, "Fixed", TypeCheck<bool>(true));
        __builder.AddAttribute(53, "Variant", TypeCheck<DrawerVariant>(DrawerVariant.Temporary));
        __builder.AddAttribute(54, "Open", TypeCheck<bool>(sidebarIsOpen));
        // When the drawer closes itself, the local flag and the store's copy are updated through
        // this callback.
        __builder.AddAttribute(55, "OpenChanged", TypeCheck<EventCallback<bool>>(
            EventCallback.Factory.Create<bool>(this, value => AppStore.ShowSidebar.Value = sidebarIsOpen = value)));
        __builder.AddAttribute(56, "ChildContent", (RenderFragment)RenderDrawer);
        __builder.CloseComponent();
    }

    /// <summary>
    /// When the site has no logo URL, nothing is rendered and the home link stays empty. The
    /// null-conditional chain also covers a missing site, logo or media object.
    /// </summary>
    private void RenderHeaderLogo(RenderTreeBuilder __builder)
    {
        if (string.IsNullOrEmpty(AppStore.Site.Value?.Logo?.Media?.PublicUrl))
        {
            return;
        }

        __builder.OpenComponent<Image>(6);
        __builder.AddAttribute(7, "Src", TypeCheck<string>(AppStore.Site.Value.Logo.Media.PublicUrl));
        __builder.AddAttribute(8, "Width", TypeCheck<int?>(180));
        __builder.AddAttribute(9, "Alt", TypeCheck<string>(CurrentTenant.Name));
        __builder.AddAttribute(10, "ObjectFit", TypeCheck<ObjectFit>(ObjectFit.Cover));
        __builder.AddAttribute(11, "Fluid", true);
        __builder.CloseComponent();
    }

    /// <summary>
    /// Drawer body: a close icon, a logo linked home, then the user section. The user section is
    /// wrapped in CascadingAuthenticationState so the AuthorizeView inside it receives the
    /// authentication state.
    /// </summary>
    private void RenderDrawer(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(57, "nav");
        __builder.AddAttribute(58, "class", "overflow-hidden overflow-y-auto shadow-xl bg-drawer flex flex-nowrap h-full px-4");
        __builder.OpenElement(60, "div");
        __builder.AddAttribute(61, "class", "flex flex-col gap-y-8 flex-nowrap px-0 w-full");

        // Calls the same ToggleNavMenu as the header button. The drawer is open whenever this icon
        // can be clicked, so the toggle closes it.
        __builder.OpenElement(63, "i");
        __builder.AddAttribute(64, "class", "fas fa-times text-2xl cursor-pointer p-4 ml-auto absolute right-0");
        __builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
        __builder.AddAttribute(66, "aria-label", "Close");
        __builder.CloseElement();

        __builder.OpenComponent<NavLink>(69);
        __builder.AddAttribute(70, "class", "uppercase active:font-bold transition w-52 max-w-xxs mx-auto mt-6");
        __builder.AddAttribute(71, "href", "");
        __builder.AddAttribute(72, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<Image>(73);
            __builder2.AddAttribute(74, "Src", TypeCheck<string>(AppStore.Site.Value?.Logo?.Media?.PublicUrl));
            __builder2.AddAttribute(75, "Alt", TypeCheck<string>(CurrentTenant.Name));
            __builder2.AddAttribute(76, "ObjectFit", TypeCheck<ObjectFit>(ObjectFit.Cover));
            __builder2.AddAttribute(77, "Fluid", true);
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();

        __builder.OpenComponent<CascadingAuthenticationState>(79);
        __builder.AddAttribute(80, "ChildContent", (RenderFragment)RenderDrawerUser);
        __builder.CloseComponent();

        __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <summary>
    /// Renders a greeting line, then either the guest block or the account block. The name shown is
    /// the user name when signed in and the tenant name otherwise.
    /// </summary>
    private void RenderDrawerUser(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(81, "div");
        __builder.AddAttribute(82, "class", "flex items-center justify-center gap-x-2 ");
        __builder.OpenComponent<CircleIcon>(84);
        __builder.AddAttribute(85, "Icon", "fas fa-user");
        __builder.AddAttribute(86, "Size", TypeCheck<GamingIconSize>(GamingIconSize.Xxl));
        __builder.CloseComponent();

        __builder.OpenElement(88, "h5");
        __builder.AddAttribute(89, "class", "text-white text-center");
        __builder.OpenElement(91, "span");
        __builder.AddAttribute(92, "class", "text-pink-500");
        __builder.AddContent(94, CurrentUser.IsAuthenticated ? CurrentUser.UserName : CurrentTenant.Name);
        __builder.CloseElement();
        __builder.AddContent(95, " ");
        __builder.AddContent(96, (string)L["Welcome"]);
        __builder.CloseElement();
        __builder.CloseElement();

        // AuthorizeView picks RenderGuestActions or RenderAccount from the cascaded authentication
        // state. Neither lambda uses its context argument.
        __builder.OpenComponent<AuthorizeView>(98);
        __builder.AddAttribute(99, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderGuestActions));
        __builder.AddAttribute(116, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderAccount));
        __builder.CloseComponent();
    }

    /// <summary>
    /// The login and register buttons only open modals and leave sidebarIsOpen unchanged, so the
    /// drawer stays open behind them.
    /// </summary>
    private void RenderGuestActions(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(100, "div");
        __builder.AddAttribute(101, "class", "flex justify-center gap-x-4 mt-6 px-6");

        __builder.OpenElement(103, "button");
        __builder.AddAttribute(104, "type", "button");
        __builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenLogin));
        __builder.AddAttribute(106, "class", "btn btn-primary min-w-[128px] w-full");
        __builder.AddContent(108, (string)L["Login"]);
        __builder.CloseElement();

        __builder.OpenElement(110, "button");
        __builder.AddAttribute(111, "type", "button");
        __builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenRegister));
        __builder.AddAttribute(113, "class", "btn btn-secondary truncate min-w-[128px] w-full");
        __builder.AddContent(115, (string)L["Register"]);
        __builder.CloseElement();

        __builder.CloseElement();
    }

    /// <summary>
    /// Renders the balance rows, the deposit button, the profile links and logout. Every balance
    /// read goes through UserBalance?., so a missing balance shows blank values instead of failing.
    /// </summary>
    private void RenderAccount(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(117, "div");
        __builder.AddAttribute(118, "class", "mt-4 px-6 flex flex-col gap-y-2");

        __builder.OpenElement(120, "div");
        __builder.AddAttribute(121, "class", "flex justify-between");
        __builder.OpenElement(123, "span");
        __builder.AddContent(125, (string)L["TotalBalance"]);
        __builder.CloseElement();
        __builder.OpenElement(127, "span");
        __builder.AddAttribute(128, "class", "text-primary");
        __builder.AddContent(130, UserBalance?.TotalInitialBalance);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.OpenElement(132, "div");
        __builder.AddAttribute(133, "class", "flex justify-between");
        __builder.OpenElement(135, "span");
        __builder.AddContent(137, (string)L["RealBalance"]);
        __builder.CloseElement();
        __builder.OpenElement(139, "span");
        __builder.AddAttribute(140, "class", "text-primary");
        __builder.AddContent(142, UserBalance?.Balance);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.OpenElement(144, "div");
        __builder.AddAttribute(145, "class", "flex justify-between");
        __builder.OpenElement(147, "span");
        __builder.AddContent(149, (string)L["BonusBalance"]);
        __builder.CloseElement();
        __builder.OpenElement(151, "span");
        __builder.AddAttribute(152, "class", "text-primary");
        __builder.AddContent(154, UserBalance?.BonusBalance);
        __builder.CloseElement();
        __builder.CloseElement();

        // The locked row appears only when Locked is true; a null UserBalance counts as not
        // locked.
        if (UserBalance?.Locked ?? false)
        {
            __builder.OpenElement(155, "div");
            __builder.AddAttribute(156, "class", "flex justify-between");
            __builder.OpenElement(158, "span");
            __builder.AddContent(160, (string)L["LockedBalance"]);
            __builder.CloseElement();
            __builder.OpenElement(162, "span");
            __builder.AddAttribute(163, "class", "text-primary");
            __builder.AddContent(165, UserBalance?.LockedMoney);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        // The element closed after this button is the div opened at the start of the method, so
        // the links section below is its sibling.
        __builder.OpenElement(166, "button");
        __builder.AddAttribute(167, "type", "button");
        __builder.AddAttribute(168, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDeposit));
        __builder.AddAttribute(169, "class", "btn btn-primary mt-4");
        __builder.AddContent(171, (string)L["Deposit"]);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.OpenElement(173, "div");
        __builder.AddAttribute(174, "class", "flex flex-col");
        __builder.AddMarkupContent(176, "<hr>");

        // A null ProfileMenu makes the comparison null > 0, which is false, so the whole links
        // block, including Withdrawal, is skipped. An empty item list skips it too.
        if (ProfileMenu?.Items.Count > 0)
        {
            __builder.OpenElement(177, "div");
            __builder.AddAttribute(178, "class", "flex flex-col text-white");

            __builder.OpenElement(180, "a");
            __builder.AddAttribute(181, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenWithdraw));
            __builder.AddAttribute(182, "class", "py-1 no-underline tracking-wide h-full inline-flex items-center hover:text-primary transition");
            __builder.OpenComponent<CircleIcon>(184);
            __builder.AddAttribute(185, "Icon", "fa-solid fa-sack-dollar");
            __builder.AddAttribute(186, "Size", TypeCheck<GamingIconSize>(GamingIconSize.Large));
            __builder.CloseComponent();
            __builder.OpenElement(188, "span");
            __builder.AddAttribute(189, "class", "ml-2");
            __builder.AddContent(191, (string)L["Withdrawal"]);
            __builder.CloseElement();
            __builder.CloseElement();

            // Only items whose Visible() returns true are rendered. SetKey below uses Name, so
            // names must be unique among these siblings, because the renderer rejects duplicate
            // keys.
            foreach (var menuItem in ProfileMenu.Items.Where(w => w.Visible()))
            {
                __builder.OpenComponent<NavLink>(192);
                __builder.AddAttribute(193, "class", "py-1 no-underline tracking-wide h-full inline-flex items-center hover:text-primary transition");
                __builder.AddAttribute(194, "href", menuItem.Url);
                __builder.AddAttribute(195, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    // A component type in Component takes precedence and receives the item as its
                    // MenuItem parameter. Otherwise, a string icon gets a CircleIcon and a label,
                    // and any other case gets only the label. Labels here go through the localizer
                    // L, while the header menu shows DisplayName as is.
                    if (menuItem.Component.IsT1)
                    {
                        __builder2.OpenComponent<DynamicComponent>(196);
                        __builder2.AddAttribute(197, "Type", TypeCheck<Type>(menuItem.Component.AsT1));
                        __builder2.AddAttribute(198, "Parameters", TypeCheck<IDictionary<string, object>>(new Dictionary<string, object>
                        {
                            ["MenuItem"] = menuItem
                        }));
                        __builder2.CloseComponent();
                    }
                    else if (menuItem.Icon.IsT0)
                    {
                        __builder2.OpenComponent<CircleIcon>(199);
                        __builder2.AddAttribute(200, "Icon", TypeCheck<string>(menuItem.Icon.AsT0));
                        __builder2.AddAttribute(201, "Size", TypeCheck<GamingIconSize>(GamingIconSize.Large));
                        __builder2.CloseComponent();
                        __builder2.OpenElement(202, "span");
                        __builder2.AddAttribute(203, "class", "ml-2");
                        __builder2.AddContent(205, (string)L[menuItem.DisplayName]);
                        __builder2.CloseElement();
                    }
                    else
                    {
                        __builder2.OpenElement(206, "span");
                        __builder2.AddContent(208, (string)L[menuItem.DisplayName]);
                        __builder2.CloseElement();
                    }
                }));
                __builder.SetKey(menuItem.Name);
                __builder.CloseComponent();
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(209, "<hr>");
        }

        // Logout sits outside the ProfileMenu check, so a signed-in user sees it whether or not
        // the profile menu has items.
        __builder.OpenElement(210, "button");
        __builder.AddAttribute(211, "type", "button");
        __builder.AddAttribute(212, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LogoutAsync));
        __builder.AddAttribute(213, "class", "cursor-pointer mb-6 flex items-center gap-x-4 px-4 hover:text-primary transition");
        __builder.AddAttribute(214, "role", "menuitem");
        __builder.AddAttribute(215, "tabindex", "-1");
        __builder.OpenComponent<Icon>(217);
        __builder.AddAttribute(218, "Path", "fa-solid fa-arrow-right-from-bracket");
        __builder.AddAttribute(219, "Color", "primary");
        __builder.AddAttribute(220, "Size", "lg");
        __builder.AddAttribute(221, "width", "28");
        __builder.AddAttribute(222, "height", "28");
        __builder.AddAttribute(223, "fill", "currentColor");
        __builder.CloseComponent();
        __builder.OpenElement(225, "span");
        __builder.AddContent(227, (string)L["Logout"]);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.CloseElement();
    }
    
    /// <summary>
    /// Each visible top-level item goes through RenderMenuItem with submenu false, which selects
    /// the column layout in RenderMenuLink.
    /// </summary>
    private void RenderMenu(RenderTreeBuilder __builder)
    {
        foreach (var menu in Menu.Items.Where(w => w.Visible()))
        {
            RenderMenuItem(__builder, menu, false);
        }
    }
    
    /// <summary>
    /// Draws one item as a NavLink when it has a URL, or as a plain div when the URL is null or
    /// empty, as for a dropdown parent with no page of its own. Both branches render the same
    /// content: a DynamicComponent, an icon or image followed by the label, or the label alone.
    /// </summary>
    private void RenderMenuLink(RenderTreeBuilder __builder, ApplicationMenuItem menu, bool submenu)
    {
        // For example, submenu false gives "inline-flex flex-col justify-center", which stacks the
        // icon above the label. Submenu true gives "inline-flex gap-4 text-white justify-center",
        // which places them side by side.
        var menuLinkCss = "p-1 cursor-pointer !no-underline tracking-wide inline-flex " +
                          (submenu ? "gap-4 text-white" : "flex-col") +
                          " justify-center items-center text-base hover:text-primary transition-colors";

        if (string.IsNullOrEmpty(menu.Url))
        {
            __builder.OpenElement(228, "div");
            __builder.AddAttribute(229, "class", menuLinkCss);
            __builder.SetKey(menu.Name);
            
            if (menu.Component.IsT1)
            {
                __builder.OpenComponent<DynamicComponent>(231);
                __builder.AddAttribute(232, "Type", TypeCheck<Type>(menu.Component.AsT1));
                __builder.AddAttribute(233, "Parameters", TypeCheck<IDictionary<string, object>>(new Dictionary<string, object>()
                {
                    ["MenuItem"] = menu
                }));
                
                __builder.CloseComponent();
            }
            else if (menu.Icon.Value is not null)
            {
                if (menu.Icon.IsT0)
                {
                    // A string icon that starts with "/" or "http" is treated as an image URL; any
                    // other string is passed to Icon as its Path. For example, "/a.png" becomes an
                    // Image, while a value without that prefix goes to Icon.
                    if (menu.Icon.AsT0.StartsWith("/") || menu.Icon.AsT0.StartsWith("http"))
                    {
                        __builder.OpenComponent<Image>(234);
                        __builder.AddAttribute(235, "Src", TypeCheck<string>(menu.Icon.AsT0));
                        
                        __builder.CloseComponent();
                    }
                    else
                    {
                        __builder.OpenComponent<Icon>(236);
                        __builder.AddAttribute(237, "Path", TypeCheck<string>(menu.Icon.AsT0));
                        __builder.AddAttribute(238, "Color", "primary");
                        // The item's CssClass is passed to Icon as its ViewBox value.
                        __builder.AddAttribute(239, "ViewBox", TypeCheck<string>(menu.CssClass));
                        __builder.AddAttribute(240, "width", "35");
                        __builder.AddAttribute(241, "height", "35");
                        __builder.AddAttribute(242, "Size", "lg");
                        __builder.CloseComponent();
                    }
                }
                else
                {
                    // A non-string icon value is added as content directly. The label span below
                    // follows it in either case.
                    __builder.AddContent(243, menu.Icon.AsT1);
                }

                __builder.OpenElement(244, "span");
                __builder.AddAttribute(245, "class", "text-center");
                __builder.AddContent(247, menu.DisplayName);
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(248, "span");
                __builder.AddContent(250, menu.DisplayName);
                __builder.CloseElement();
            }

            __builder.CloseElement();
            
            return;
        }

        // In the link branch, SetKey is applied after the child content, so the NavLink keeps its
        // identity by Name across re-renders.
        __builder.OpenComponent<NavLink>(251);
        __builder.AddAttribute(252, "class", menuLinkCss);
        __builder.AddAttribute(253, "href", menu.Url);
        __builder.AddAttribute(254, "ChildContent", (RenderFragment)(__builder2 => {
            if (menu.Component.IsT1)
            {
                __builder2.OpenComponent<DynamicComponent>(255);
                __builder2.AddAttribute(256, "Type", TypeCheck<Type>(menu.Component.AsT1));
                __builder2.AddAttribute(257, "Parameters", TypeCheck<IDictionary<string, object>>(new Dictionary<string, object>()
                {
                    ["MenuItem"] = menu
                }));
                
                __builder2.CloseComponent();
            }
            else if (menu.Icon.Value is not null)
            {
                if (menu.Icon.IsT0)
                {
                    // Applies the same URL test as the div branch, written null-safely. The image
                    // here is capped at width 24, while the div branch leaves the image size
                    // unset.
                    if (menu.Icon.AsT0?.StartsWith("/") == true || menu.Icon.AsT0?.StartsWith("http") == true)
                    {
                        __builder2.OpenComponent<Image>(258);
                        __builder2.AddAttribute(259, "Width", TypeCheck<int?>(24));
                        __builder2.AddAttribute(260, "Fluid", true);
                        __builder2.AddAttribute(261, "Src", TypeCheck<string>(menu.Icon.AsT0));
                        
                        __builder2.CloseComponent();
                    }
                    else
                    {
                        __builder2.OpenComponent<Icon>(262);
                        __builder2.AddAttribute(263, "Path", TypeCheck<string>(menu.Icon.AsT0));
                        __builder2.AddAttribute(264, "Color", "primary");
                        __builder2.AddAttribute(265, "ViewBox", TypeCheck<string>(menu.CssClass));
                        __builder2.AddAttribute(266, "width", "35");
                        __builder2.AddAttribute(267, "height", "35");
                        __builder2.AddAttribute(268, "Size", "lg");
                        __builder2.CloseComponent();
                    }

                }
                else
                {
                    __builder2.AddContent(269, menu.Icon.AsT1);
                }

                __builder2.OpenElement(270, "span");
                __builder2.AddAttribute(271, "class", "text-center");
                __builder2.AddContent(273, menu.DisplayName);
                __builder2.CloseElement();
            }
            else
            {
                __builder2.OpenElement(274, "span");
                __builder2.AddContent(276, menu.DisplayName);
                __builder2.CloseElement();
            }
        }));
        __builder.SetKey(menu.Name);
        __builder.CloseComponent();
    }

    /// <summary>
    /// Recursive entry point for header items. A leaf renders as a link, a disabled label or
    /// nothing. A parent with one child collapses to that child, and any other parent becomes a
    /// hover dropdown whose entries recurse with submenu true.
    /// </summary>
    private void RenderMenuItem(RenderTreeBuilder __builder, ApplicationMenuItem menu, bool submenu)
    {
        if (menu.IsLeaf)
        {
            // A leaf with a null URL renders nothing. An empty-string URL passes this check, and
            // RenderMenuLink then draws the item as a div.
            if (menu.Url is not null)
            {
                // A disabled item keeps its label but gets grey text and no link.
                if (menu.IsDisabled)
                {
                    __builder.OpenElement(277, "div");
                    __builder.AddAttribute(278, "class", "flex text-xs uppercase py-3 font-bold block text-gray-300");
                    __builder.AddContent(280, menu.DisplayName);
                    __builder.CloseElement();

                    return;
                }
        
                RenderMenuLink(__builder, menu, submenu);
            }
        }
        else
        {
            // A parent with exactly one child skips the dropdown and draws that child in its
            // place, so the parent's own label and URL are not shown.
            if (menu.Items.Count == 1)
            {
                RenderMenuLink(__builder, menu.Items[0], submenu);

                return;
            }

            // The outer div carries the group class, so hovering it expands the panel below from
            // max-h-0 to max-h-96 with a max-height transition. No click handler is attached to
            // open the dropdown.
            __builder.OpenElement(281, "div");
            __builder.AddAttribute(282, "class", "group relative");
            
            __builder.OpenElement(284, "div");
            __builder.AddAttribute(285, "class", "dropdown-trigger ");
            RenderMenuLink(__builder, menu, submenu);
            __builder.CloseElement();
            
            __builder.OpenElement(288, "div");
            __builder.AddAttribute(289, "class", "absolute mt-2 -left-10 block z-0 max-h-0 group-hover:top-full overflow-hidden group-hover:max-h-96 transition-max-height ease-in-out");
            __builder.AddAttribute(290, "role", "menu");
            
            __builder.OpenElement(292, "div");
            __builder.AddAttribute(293, "class", "whitespace-nowrap bg-black-full shadow p-4 text-appbar-text flex items-center justify-between cursor-pointer");

            __builder.OpenElement(295, "ul");
            foreach (var submenuItem in menu.Items.Where(w => w.Visible()))
            {
                __builder.OpenElement(297, "li");
                RenderMenuItem(__builder, submenuItem, true);
                __builder.CloseElement();
            }

            // Each dropdown parent appends one entry per game page from AppStore.Menu after its
            // own children. Each entry is a new ApplicationMenuItem that uses the page title for
            // its first two arguments, a URL from UrlHelper and the page icon. For example, a
            // parent with three visible children and two games gets five li entries. When the
            // store value is null, only the children appear.
            if (AppStore.Menu.Value is not null)
            {
                foreach (var page in AppStore.Menu.Value.Games)
                {
                    __builder.OpenElement(299, "li");
                    // These entries go through the same RenderMenuItem path, so each is keyed by
                    // its page title within the list.
                    RenderMenuItem(__builder, new ApplicationMenuItem(page.Title, page.Title, UrlHelper.Url(page), page.Icon),
                        true);
                    __builder.CloseElement();
                }
            }

            __builder.CloseElement();

            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
