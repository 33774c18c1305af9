/*
 * A Blazor component that renders a side menu with two collapsible sections, main and profile,
 * followed by a toolbar. The main section's content comes from `RenderMenu`, which combines the
 * menu manager's main menu with games and pages read from `AppStore`. Both menus are loaded on
 * initialization and loaded again whenever authentication changes. The two toggle handlers keep
 * exactly one section open after each click. A subscription to location changes re-renders the
 * component on every navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Shared
{
    /// <summary>
    /// Its base class calls `AuthenticationChanged` when the signed-in state changes; that override
    /// reloads both menus so their contents can follow the current user.
    /// </summary>
    public class SettingsMenu : BaseAuthenticationStateChangedComponent
    {
        [Inject] private IMenuManager MenuManager { get; set; }
        [Inject] private IAppStore AppStore { get; set; }
        [Inject] private UrlHelper UrlHelper { get; set; }
        /// <summary>
        /// Stays null until the first `LoadMenuAsync` completes, and `BuildRenderTree` skips the
        /// whole main section while it is null.
        /// </summary>
        private ApplicationMenu Menu { get; set; }
        /// <summary>
        /// Loaded under the key "User"; a null value or an empty item list hides the profile
        /// section entirely.
        /// </summary>
        private ApplicationMenu ProfileMenu { get; set; }

        /// <summary>
        /// Starts false while `ToggleMainMenu` starts true, so the first render shows the main
        /// section open and the profile section closed.
        /// </summary>
        private bool ToggleProfileMenu { get; set; }
        private bool ToggleMainMenu { get; set; } = true;
        /// <summary>
        /// Built once in the constructor and pointing at `RenderMenu`, so each render runs
        /// `RenderMenu` against the current menu and store state rather than a snapshot.
        /// </summary>
        private readonly RenderFragment _renderMenu;

        public SettingsMenu()
        {
            _renderMenu = new RenderFragment(RenderMenu);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            {
                // Because `OnInitializedAsync` awaits the menu load, the first render can happen
                // while this is still null; the main button and its list then appear on a later
                // render.
                if (Menu is not null)
                {
                    #region <button></button>

                    __builder.OpenElement(0, "button");
                    __builder.AddAttribute(1, "type", "button");
                    __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleMainMenu));
                    __builder.AddAttribute(3, "class", "flex items-center justify-between w-full py-2 font-medium text-left bg-primary/5 text-primary");

                    #region <span></span>

                    __builder.OpenElement(4, "span");
                    __builder.OpenComponent<CircleIcon>(5);
                    __builder.AddAttribute(6, "Icon", "fas fa-bars");
                    __builder.AddAttribute(7, "Size", Peldevio.Gambling.Icons.GamingIconSize.Medium);
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(8, "\r\n            ");
                    __builder.AddContent(9, L["MainMenu"]);
                    __builder.CloseElement();

                    #endregion

                    #region <Icon />

                    __builder.AddMarkupContent(10, "\r\n        ");
                    __builder.OpenComponent<Icon>(11);
                    __builder.AddAttribute(12, "Class", "mr-2");
                    // The chevron points up while the section is open and down while it is
                    // collapsed.
                    __builder.AddAttribute(13, "Path", ToggleMainMenu ? "fas fa-chevron-up" : "fas fa-chevron-down");
                    __builder.CloseComponent();

                    #endregion

                    __builder.CloseElement();

                    #endregion

                    #region <div></div>

                    if (ToggleMainMenu)
                    {
                        __builder.OpenElement(14, "div");
                        __builder.AddAttribute(15, "class", "flex flex-col text-white");
                        // The main list is drawn by `RenderMenu` through the cached fragment,
                        // which only runs inside this null check, so `RenderMenu` can read
                        // `Menu.Items` without its own null test.
                        __builder.AddContent(16, _renderMenu);
                        __builder.CloseElement();
                    }

                    #endregion

                    // This rule is emitted even while the main section is collapsed, so it always
                    // separates the main button from the profile section.
                    __builder.AddMarkupContent(17, "<hr>");
                }

                // The null-conditional comparison is false both when `ProfileMenu` is null and
                // when it has no items. The count includes items that the loop below filters out
                // with `Visible()`, so a menu whose items are all hidden still shows its button.
                if (ProfileMenu?.Items.Count > 0)
                {
                    #region <button></button>

                    __builder.OpenElement(18, "button");
                    __builder.AddAttribute(19, "type", "button");
                    __builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleProfileMenu));
                    __builder.AddAttribute(21, "class", "flex items-center justify-between w-full py-2 font-medium text-left bg-primary/5 text-primary");

                    #region <span></span>

                    __builder.OpenElement(22, "span");
                    __builder.OpenComponent<CircleIcon>(23);
                    __builder.AddAttribute(24, "Icon", "fas fa-bars");
                    __builder.AddAttribute(25, "Size", Peldevio.Gambling.Icons.GamingIconSize.Medium);
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(26, "\r\n            ");
                    __builder.AddContent(27, L["MyProfile"]);
                    __builder.CloseElement();

                    #endregion

                    #region <Icon />

                    __builder.AddMarkupContent(28, "\r\n        ");
                    __builder.OpenComponent<Icon>(29);
                    __builder.AddAttribute(30, "Class", "mr-2");
                    __builder.AddAttribute(31, "Path", ToggleProfileMenu ? "fas fa-chevron-up" : "fas fa-chevron-down");
                    __builder.CloseComponent();

                    #endregion

                    __builder.CloseElement();

                    #endregion

                    #region <div></div>

                    if (ToggleProfileMenu)
                    {
                        __builder.OpenElement(32, "div");
                        __builder.AddAttribute(33, "class", "flex flex-col text-white");

                        // Items whose `Visible()` returns false are skipped, so they produce
                        // neither a link nor a key.
                        foreach (var menuItem in ProfileMenu.Items.Where(w => w.Visible()))
                        {
                            #region <NavLink></NavLink>

                            __builder.OpenComponent<NavLink>(34);
                            __builder.AddAttribute(35, "class", "py-1 !no-underline h-full inline-flex items-center hover:text-primary transition");
                            __builder.AddAttribute(36, "href", menuItem.Url);
                            __builder.AddAttribute(37, "ChildContent", (RenderFragment)((__builder2) =>
                            {
                                // A custom component type wins over an icon. `DynamicComponent`
                                // passes the item under the parameter name "MenuItem", so the
                                // target type must declare a parameter with that name.
                                if (menuItem.Component.IsT1)
                                {
                                    __builder2.OpenComponent<DynamicComponent>(38);
                                    __builder2.AddAttribute(39, "Type", menuItem.Component.AsT1);
                                    __builder2.AddAttribute(40, "Parameters", new Dictionary<string, object>
                                    {
                                        ["MenuItem"] = menuItem
                                    });
                                    __builder2.CloseComponent();
                                }
                                else if (menuItem.Icon.IsT0)
                                {
                                    __builder2.OpenComponent<CircleIcon>(41);
                                    __builder2.AddAttribute(42, "Icon", menuItem.Icon.AsT0);
                                    __builder2.AddAttribute(43, "Size", Peldevio.Gambling.Icons.GamingIconSize.Medium);
                                    __builder2.CloseComponent();

                                    #region <span></span>

                                    __builder2.OpenElement(44, "span");
                                    __builder2.AddAttribute(45, "class", "ml-2");

                                    // Here the display name is used as a localizer key, whereas
                                    // `RenderMenuItem` writes `DisplayName` as it is.
                                    __builder2.AddContent(46, L[menuItem.DisplayName]);

                                    __builder2.CloseElement();

                                    #endregion
                                }
                                else
                                {
                                    __builder2.OpenElement(47, "span");
                                    __builder2.AddContent(48, L[menuItem.DisplayName]);
                                    __builder2.CloseElement();
                                }
                            }));
                            // Siblings are keyed by item name; Blazor throws when two siblings
                            // share a key, so names within this menu must be unique.
                            __builder.SetKey(menuItem.Name);
                            __builder.CloseComponent();

                            #endregion
                        }

                        __builder.CloseElement();
                    }

                    #endregion

                    __builder.AddMarkupContent(49, "<hr>");
                }

                // The toolbar is rendered unconditionally, even when neither menu has loaded.
                __builder.OpenComponent<NavToolbar>(50);
                __builder.CloseComponent();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // The subscription is made before the menu load is awaited, so navigation that happens
            // during the load still triggers a re-render.
            Navigation
               .Location
               .Subscribe(u => StateHasChanged())
               .DisposeWith(this);

            await LoadMenuAsync();
        }

        /// <summary>
        /// The profile flag is set to the opposite of the new main flag. Example: from main=true,
        /// profile=false, a click gives main=false, profile=true, so collapsing the main section
        /// opens the profile section.
        /// </summary>
        private void OnToggleMainMenu()
        {
            ToggleMainMenu = !ToggleMainMenu;
            ToggleProfileMenu = !ToggleMainMenu;
        }

        /// <summary>
        /// This mirrors `OnToggleMainMenu`. Example: from profile=true, a click gives
        /// profile=false, main=true, so one section is always open after a toggle.
        /// </summary>
        private void OnToggleProfileMenu()
        {
            ToggleProfileMenu = !ToggleProfileMenu;
            ToggleMainMenu = !ToggleProfileMenu;
        }

        /// <summary>
        /// The two loads run one after the other, so `Menu` is assigned before `ProfileMenu` is
        /// requested. Both `OnInitializedAsync` and `AuthenticationChanged` share this method.
        /// </summary>
        private async Task LoadMenuAsync()
        {
            Menu = await MenuManager.GetMainMenuAsync();
            ProfileMenu = await MenuManager.GetAsync("User");
        }

        protected override async Task AuthenticationChanged()
        {
            await LoadMenuAsync();
            // `InvokeAsync` runs `StateHasChanged` on the renderer's dispatcher, which keeps the
            // call valid even if the authentication notification arrives on another thread.
            await InvokeAsync(StateHasChanged);
        }

        private void RenderMenu(RenderTreeBuilder __builder)
        {
            // The list is drawn in three parts in a fixed order: the visible main menu items, then
            // one entry per game, then the block of store pages.
            foreach (var menu in Menu.Items.Where(w => w.Visible()))
            {
                RenderMenuItem(__builder, menu);
            }

            // When the store menu value is null, the empty array makes this loop draw nothing.
            // Each game is turned into an `ApplicationMenuItem`, with its title passed as the
            // first two arguments and its URL taken from `UrlHelper`, so it goes through the same
            // rendering as configured items.
            foreach (var game in AppStore.Menu.Value?.Games ?? Array.Empty<PageListDto>())
            {
                RenderMenuItem(__builder,
                    new ApplicationMenuItem(game.Title, game.Title, UrlHelper.Url(game), game.Icon));
            }

            // The page block is emitted only when the store menu value exists; the rule above it
            // appears only when `Main` has at least one page, but the wrapping div is emitted even
            // for an empty list.
            if (AppStore.Menu.Value is not null)
            {
                if (AppStore.Menu.Value.Main.Any())
                {
                    __builder.AddMarkupContent(51, "<hr>");
                }

                __builder.OpenElement(52, "div");
                __builder.AddAttribute(53, "class", "flex flex-wrap items-center gap-4");

                foreach (var page in AppStore.Menu.Value.Main)
                {
                    #region <NavLink></NavLink>

                    __builder.OpenComponent<NavLink>(54);
                    __builder.AddAttribute(55, "class", "hover:text-primary transition-colors");
                    __builder.AddAttribute(56, "href", UrlHelper.Url(page));
                    __builder.AddAttribute(57, "ChildContent", (RenderFragment)((__builder2) =>
                    {
                        __builder2.AddContent(58, page.Title);
                    }));
                    // Pages are keyed by `Id`, so Blazor keeps each link matched to its page when
                    // the list changes between renders.
                    __builder.SetKey(page.Id);
                    __builder.CloseComponent();

                    #endregion
                    // A divider follows every page link. The `last:hidden` class hides the final
                    // one, so with three pages the three dividers show as two visible separators
                    // between the links.
                    __builder.AddMarkupContent(59, "\r\n                    <vr class=\"last:hidden\"></vr>");
                }
                __builder.CloseElement();
            }
        }

        /// <summary>
        /// A leaf item becomes a single link wrapped in a div. A non-leaf item does not render its
        /// own link; it renders one link for each visible direct child, and only one level deep.
        /// </summary>
        private void RenderMenuItem(RenderTreeBuilder __builder, ApplicationMenuItem menu)
        {
            if (menu.IsLeaf)
            {
                // A leaf whose URL is null or empty renders nothing at all.
                if (!string.IsNullOrEmpty(menu.Url))
                {
                    #region <div></div>

                    __builder.OpenElement(60, "div");
                    __builder.AddAttribute(61, "class", "font-medium");

                    #region <NavLink></NavLink>

                    __builder.OpenComponent<NavLink>(62);
                    __builder.AddAttribute(63, "class", "p-1 !no-underline h-full inline-flex items-center hover:text-primary transition");
                    __builder.AddAttribute(64, "href", menu.Url);
                    __builder.AddAttribute(65, "ChildContent", (RenderFragment)((__builder2) =>
                    {
                        // As in the profile menu, a component type takes precedence over an icon
                        // and receives the item as its "MenuItem" parameter.
                        if (menu.Component.IsT1)
                        {
                            __builder2.OpenComponent<DynamicComponent>(66);
                            __builder2.AddAttribute(67, "Type", menu.Component.AsT1);
                            __builder2.AddAttribute(68, "Parameters", new Dictionary<string, object>
                            {
                                ["MenuItem"] = menu
                            });
                            __builder2.CloseComponent();
                        }
                        else if (menu.Icon.IsT0)
                        {
                            if (menu.Icon.AsT0?.StartsWith("/") == true || menu.Icon.AsT0?.StartsWith("http") == true)
                            {
                                #region <Image />

                                __builder2.OpenComponent<Image>(69);
                                __builder2.AddAttribute(70, "Width", 35);
                                __builder2.AddAttribute(71, "Fluid", true);
                                __builder2.AddAttribute(72, "Src", menu.Icon.AsT0);
                                __builder2.CloseComponent();

                                #endregion
                            }
                            else
                            {
                                #region <Icon />

                                __builder2.OpenComponent<Icon>(73);
                                __builder2.AddAttribute(74, "Path", menu.Icon.AsT0);
                                __builder2.AddAttribute(75, "Color", "primary");
                                __builder2.AddAttribute(76, "ViewBox", menu.CssClass);
                                __builder2.AddAttribute(77, "width", "35");
                                __builder2.AddAttribute(78, "height", "35");
                                __builder2.AddAttribute(79, "Size", "lg");
                                __builder2.CloseComponent();

                                #endregion
                            }

                            // The label follows whichever image or icon was drawn, with left
                            // margin to separate the two.
                            __builder2.OpenElement(80, "span");
                            __builder2.AddAttribute(81, "class", "ml-4");
                            __builder2.AddContent(82, menu.DisplayName);
                            __builder2.CloseElement();
                        }
                        else
                        {
                            // Without a component or an icon string, only the display name is
                            // shown.
                            __builder2.OpenElement(83, "span");
                            __builder2.AddContent(84, menu.DisplayName);
                            __builder2.CloseElement();
                        }
                    }));
                    // Leaf links are keyed by `Name`, so configured items and game entries
                    // rendered into the same list need distinct names.
                    __builder.SetKey(menu.Name);
                    __builder.CloseComponent();

                    #endregion

                    __builder.CloseElement();

                    #endregion
                }
            }
            else
            {
                // Child items are filtered by `Visible()`, and a child with an empty URL is
                // skipped; no wrapper div is added around the children, unlike the leaf case.
                foreach (var menuItem in menu.Items.Where(w => w.Visible()))
                {
                    if (!string.IsNullOrEmpty(menuItem.Url))
                    {
                        #region <NavLink></NavLink>

                        __builder.OpenComponent<NavLink>(85);
                        __builder.AddAttribute(86, "class", "p-1 !no-underline h-full inline-flex items-center hover:text-primary transition");
                        __builder.AddAttribute(87, "href", menuItem.Url);
                        __builder.AddAttribute(88, "ChildContent", (RenderFragment)((__builder2) =>
                        {
                            if (menuItem.Component.IsT1)
                            {
                                __builder2.OpenComponent<DynamicComponent>(89);
                                __builder2.AddAttribute(90, "Type", menuItem.Component.AsT1);
                                __builder2.AddAttribute(91, "Parameters", new Dictionary<string, object>
                                {
                                    ["MenuItem"] = menuItem
                                });
                                __builder2.CloseComponent();
                            }
                            else if (menuItem.Icon.Value is not null)
                            {
                                if (menuItem.Icon.IsT0)
                                {
                                    __builder2.OpenComponent<Icon>(92);
                                    __builder2.AddAttribute(93, "Path", menuItem.Icon.AsT0);
                                    __builder2.AddAttribute(94, "Color", "primary");
                                    __builder2.AddAttribute(95, "ViewBox", menuItem.CssClass);
                                    __builder2.AddAttribute(96, "width", "35");
                                    __builder2.AddAttribute(97, "height", "35");
                                    __builder2.AddAttribute(98, "Size", "lg");
                                    __builder2.CloseComponent();
                                }
                                else
                                {
                                    // When the icon holds its second alternative, that value is
                                    // added as content rather than drawn as an Icon.
                                    __builder2.AddContent(99, menuItem.Icon.AsT1);
                                }

                                __builder2.OpenElement(100, "span");
                                __builder2.AddAttribute(101, "class", "ml-4");
                                __builder2.AddContent(102, menuItem.DisplayName);
                                __builder2.CloseElement();
                            }
                            else
                            {
                                __builder2.OpenElement(103, "span");
                                __builder2.AddContent(104, menuItem.DisplayName);
                                __builder2.CloseElement();
                            }
                        }));
                        // Child links are keyed by their own names, which must therefore be unique
                        // among all links produced in this list.
                        __builder.SetKey(menuItem.Name);
                        __builder.CloseComponent();

                        #endregion
                    }
                }
            }
        }
    }
}
