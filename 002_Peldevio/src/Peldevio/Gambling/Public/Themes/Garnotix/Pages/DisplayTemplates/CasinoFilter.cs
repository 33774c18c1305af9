/*
 * Renders a casino game filter bar with category, provider and search controls, all driven by
 * state held in the GameFilter base class (ShowCategories, ShowProviders, ShowSearch, the selected
 * sets and SearchText). Each control's button flips one of these flags, and the next render shows
 * or hides the matching panel. Categories and providers are each laid out two ways, chosen by a
 * ResizeQuery on "(max-width: 1199.98px)": the Matched fragment puts them in a Dialog, and the
 * Unmatched fragment renders them inline. The two list bodies come from RenderCategories and
 * RenderProviders, which are stored as fragments so both branches can share them.
 */
using System;
using System.Extensions;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.DisplayTemplates;

public class CasinoFilter : GameFilter
    {
        /// <summary>
        /// Holds RenderProviders as a RenderFragment, set once in the constructor, so both the
        /// Dialog branch and the inline branch add the same delegate instance instead of converting
        /// the method group again on every render.
        /// </summary>
        private readonly RenderFragment _renderProviders;
        private readonly RenderFragment _renderCategories;

        public CasinoFilter()
        {
            // Both fields are assigned here because they are readonly and must exist before the
            // first BuildRenderTree call adds them as content.
            _renderProviders = RenderProviders;
            _renderCategories = RenderCategories;
        }

        /// <summary>
        /// The integer passed to each builder call is a sequence number that the renderer uses to
        /// diff one render against the next. Each number must stay unique within this class and
        /// fixed to its position in the code, even inside if blocks and loops, or diffing will
        /// match the wrong nodes.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "flex items-center justify-around gap-6");
            __builder.OpenComponent<ResizeQuery>(2);
            __builder.AddAttribute(3, "Media", "(max-width: 1199.98px)");
            __builder.AddAttribute(4, "Matched", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<Dialog>(5);
                __builder2.AddAttribute(6, "IsVisible", ShowCategories);
                // Two-way binding: when the Dialog reports a visibility change, for example when
                // it is closed from inside, the callback writes the new value back to
                // ShowCategories, so the toggle button's highlight stays in step.
                __builder2.AddAttribute(7, "IsVisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ShowCategories = __value, ShowCategories)));
                // The categories dialog gets an empty title fragment, unlike the providers dialog
                // further down, which shows an h4 heading.
                __builder2.AddAttribute(8, "TitleContent", (RenderFragment)delegate (Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3)
                {
                });
                __builder2.AddAttribute(9, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(10, _renderCategories);
                }));
                __builder2.CloseComponent();
            }));
            __builder.AddAttribute(11, "Unmatched", (RenderFragment)(__builder2 =>
            {
                // In the Unmatched layout the categories are always rendered inline, whatever
                // ShowCategories holds. Compare the providers Unmatched branch, which renders only
                // while ShowProviders is true.
                __builder2.AddContent(12, _renderCategories);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(13, "\r\n\r\n    ");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "xl:ml-12 flex gap-4 gap-x-6 items-center justify-around flex-1 xl:flex-grow-0");
            __builder.OpenComponent<ResizeQuery>(16);
            __builder.AddAttribute(17, "Media", "(max-width: 1199.98px)");
            // This categories toggle button appears only in the Matched layout. In the Unmatched
            // layout the inline list itself is the control.
            __builder.AddAttribute(18, "Matched", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(19, "button");
                __builder2.AddAttribute(20, "type", "button");
                // When the flag is false the class string simply ends with a trailing space, which
                // is harmless. The same pattern is used for the other toggle buttons.
                __builder2.AddAttribute(21, "class", "flex flex-col normal-case justify-center items-center line-clamp-1 " + (ShowCategories ? "text-primary" : ""));
                __builder2.AddAttribute(22, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
                {
                    ShowCategories = !ShowCategories;
                }));
                __builder2.OpenElement(23, "span");
                __builder2.OpenElement(24, "i");
                // The icon is tinted whenever at least one category is selected, independent of
                // whether the dialog is open.
                __builder2.AddAttribute(25, "class", "fa-solid fa-list-check fa-2x " + (SelectedCategories.Count > 0 ? "text-primary" : ""));
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(26, "\r\n                    ");
                __builder2.OpenElement(27, "span");
                __builder2.AddContent(28, L["Categories"]);
                __builder2.CloseElement();
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(29, "\r\n        ");
            __builder.OpenElement(30, "button");
            __builder.AddAttribute(31, "type", "button");
            __builder.AddAttribute(32, "class", "flex flex-col normal-case justify-center items-center " + (ShowProviders ? "text-primary" : ""));
            // Providers toggling goes through the base-class ToggleProviders method rather than an
            // inline flag flip like the categories and search buttons.
            __builder.AddAttribute(33, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ToggleProviders));
            __builder.OpenElement(34, "div");
            // With selections present, the filter icon is replaced by a stacked badge showing the
            // count. For example, 3 selected providers renders a faint circle with "3" in it, and
            // 0 falls back to the plain filter icon.
            if (SelectedProviders.Count > 0)
            {
                __builder.OpenElement(35, "span");
                __builder.AddAttribute(36, "class", "fa-stack fa-1x");
                __builder.AddMarkupContent(37, "<i class=\"fas fa-circle fa-stack-2x text-primary/20\"></i>\r\n                        ");
                __builder.OpenElement(38, "span");
                __builder.AddAttribute(39, "class", "text-primary");
                __builder.AddContent(40, SelectedProviders.Count);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                __builder.AddMarkupContent(41, "<i class=\"fa-solid fa-filter fa-2x\"></i>");
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(42, "\r\n            ");
            __builder.OpenElement(43, "span");
            __builder.AddContent(44, L["Providers"]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(45, "\r\n\r\n        ");
            __builder.OpenElement(46, "button");
            __builder.AddAttribute(47, "type", "button");
            __builder.AddAttribute(48, "class", "flex flex-col normal-case justify-center items-center " + (ShowSearch ? "text-primary" : ""));
            __builder.AddAttribute(49, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () =>
            {
                ShowSearch = !ShowSearch;
            }));
            __builder.OpenElement(50, "span");
            __builder.OpenElement(51, "i");
            // The search icon is highlighted when SearchText.Value is non-empty, so an active
            // query stays visible even after the search box is hidden.
            __builder.AddAttribute(52, "class", "fa-solid fa-magnifying-glass fa-2x " + (!string.IsNullOrEmpty(SearchText.Value) ? "text-primary" : ""));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(53, "\r\n            ");
            __builder.OpenElement(54, "span");
            __builder.AddContent(55, L["Search"]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The search box sits outside both flex containers, which are closed just above, so it
            // spans the full width below the button row. It exists in the tree only while
            // ShowSearch is true.
            if (ShowSearch)
            {
                __builder.OpenElement(56, "div");
                __builder.AddAttribute(57, "class", "relative w-full my-2");
                __builder.AddMarkupContent(58, "<div class=\"flex absolute inset-y-0 left-0 items-center pl-3 pointer-events-none\"><i class=\"fa-solid fa-magnifying-glass text-[1.2rem] text-primary\"></i></div>\r\n\r\n        ");
                __builder.OpenElement(59, "input");
                __builder.AddAttribute(60, "type", "text");
                __builder.AddAttribute(61, "class", "border rounded-md form-input border-primary/20 block w-full pl-10 p-2.5");
                __builder.AddAttribute(62, "placeholder", (string)L["SearchGames"]);
                // Added with no value, which makes it a boolean attribute that is present on the
                // element.
                __builder.AddAttribute(63, "required");
                __builder.AddAttribute(64, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(SearchText.Value));
                // oninput updates SearchText.Value on every keystroke, not only on change. The
                // next line tells the renderer that this event keeps "value" updated, so a
                // re-render does not overwrite what the user is typing.
                __builder.AddAttribute(65, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => SearchText.Value = __value, SearchText.Value));
                __builder.SetUpdatesAttributeName("value");
                __builder.CloseElement();
                __builder.AddMarkupContent(66, "\r\n\r\n        ");
                __builder.OpenElement(67, "button");
                // ClearSearch is a base-class method wired to the xmark button overlaid on the
                // right edge of the input.
                __builder.AddAttribute(68, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClearSearch));
                __builder.AddAttribute(69, "type", "button");
                __builder.AddAttribute(70, "class", "flex absolute inset-y-0 right-0 items-center pr-3");
                __builder.AddMarkupContent(71, "<i class=\"fa-solid fa-xmark w-4 h-4 text-[1.2rem] text-primary hover:text-primary-darken\"></i>");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.OpenComponent<ResizeQuery>(72);
            __builder.AddAttribute(73, "Media", "(max-width: 1199.98px)");
            __builder.AddAttribute(74, "Matched", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<Dialog>(75);
                __builder2.AddAttribute(76, "IsVisible", ShowProviders);
                __builder2.AddAttribute(77, "IsVisibleChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ShowProviders = __value, ShowProviders)));
                __builder2.AddAttribute(78, "TitleContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenElement(79, "h4");
                    __builder3.AddContent(80, L["Providers"]);
                    __builder3.CloseElement();
                }));
                __builder2.AddAttribute(81, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(82, _renderProviders);
                }));
                __builder2.CloseComponent();
            }));
            // Inline providers render only while ShowProviders is true, so in this layout the
            // providers button acts as a show/hide switch for the list.
            __builder.AddAttribute(83, "Unmatched", (RenderFragment)(__builder2 =>
            {
                if (ShowProviders)
                {
                    __builder2.AddContent(84, _renderProviders);
                }
            }));
            __builder.CloseComponent();
        }

        private void RenderProviders(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(85, "div");
            __builder.AddAttribute(86, "class", "grid grid-cols-1 xl:grid-cols-2 gap-x-8 p-2 lg:px-4 my-2 xl:bg-white/10");
            // Each provider is a tuple. Item1 is used only to build the fallback image path, and
            // Item2 is the name used for display, selection, keys and the icon lookup.
            foreach (var provider in Providers)
            {
                // Icon lookup removes spaces and lowercases both sides, then takes the first store
                // key that contains the provider name. For example, provider "Red Fox" becomes
                // "redfox" and matches a key "Red Fox Games" ("redfoxgames"). Because the match is
                // a substring test, a short name can match several keys, and the first one in
                // enumeration order wins. With no match, FirstOrDefault yields a default pair, and
                // its Value is checked against null below.
                var icon = IAppStore.GamingProviders.FirstOrDefault(w => w.Key.Replace(" ", "").ToLowerInvariant().Contains(provider.Item2.Replace(" ", "").ToLowerInvariant())).Value;

                __builder.OpenElement(87, "div");
                __builder.AddAttribute(88, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectProvider(provider.Item2)));
                __builder.AddAttribute(89, "class", "flex items-center gap-2 h-10 border-b p-1 border-b-primary/20 cursor-pointer last:border-b-0");
                // The whole tuple is the diff key, so list items keep their identity when the
                // provider list changes. Two identical tuples among these siblings would be a
                // duplicate key, which the renderer rejects.
                __builder.SetKey(provider);
                if (icon != null)
                {
                    __builder.OpenElement(90, "svg");
                    __builder.AddAttribute(91, "class", "w-6 h-6 shrink-0");
                    // The provider name serves both as the title element's id and as the
                    // aria-labelledby target, so the SVG's accessible name is the provider name.
                    // Names containing spaces produce ids with spaces.
                    __builder.AddAttribute(92, "aria-labelledby", provider.Item2);
                    __builder.AddAttribute(93, "role", "img");
                    __builder.OpenElement(94, "title");
                    __builder.AddAttribute(95, "id", provider.Item2);
                    __builder.AddContent(96, provider.Item2);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(97, "\r\n                            ");
                    __builder.OpenElement(98, "use");
                    __builder.AddAttribute(99, "href", icon);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenComponent<Image>(100);
                    __builder.AddAttribute(101, "Class", "stroke-current");
                    __builder.AddAttribute(102, "Width", (int?)24);
                    __builder.AddAttribute(103, "Fluid", false);
                    __builder.AddAttribute(104, "Alt", provider.Item2);
                    // Fallback when no store icon matched: for example, Item1 "42" gives
                    // "/img/providers_icons/42.png" at 24 pixels wide.
                    __builder.AddAttribute(105, "Src", "/img/providers_icons/" + provider.Item1 + ".png");
                    __builder.CloseComponent();
                }
                __builder.OpenElement(106, "span");
                // The label is passed through ToPascalCase first, and then any underscores are
                // turned into spaces.
                __builder.AddContent(107, provider.Item2.ToPascalCase().Replace("_", " "));
                __builder.CloseElement();
                // Selection is tracked by the name (Item2), so the check mark appears on every
                // provider whose name is in SelectedProviders.
                if (SelectedProviders.Contains(provider.Item2))
                {
                    __builder.AddMarkupContent(108, "<i class=\"fa-solid fa-circle-check text-primary text-[1.5rem] ml-auto\"></i>");
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        private void RenderCategories(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(109, "div");
            __builder.AddAttribute(110, "class", "flex flex-col xl:flex-row items-center flex-1 gap-2 flex-wrap");
            foreach (var cat in Categories)
            {
                __builder.OpenElement(111, "button");
                __builder.AddAttribute(112, "type", "button");
                // A selected category gets the theme-primary style, and an unselected one gets a
                // translucent white background.
                __builder.AddAttribute(113, "class", "uppercase whitespace-nowrap min-w-[100px] text-center line-clamp-1 flex-1 px-1 py-2 h-full w-full " + (SelectedCategories.Contains(cat) ? "theme-primary" : "bg-white/10 "));
                __builder.AddAttribute(114, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectCategory(cat)));
                // Categories are keyed by their string, so two equal category strings in the list
                // would be duplicate sibling keys.
                __builder.SetKey(cat);
                // The localization key is built by lowercasing, then replacing underscores with
                // spaces, then applying ToPascalCase. This is a different order from the provider
                // label above, so a value like "LIVE_CASINO" reaches ToPascalCase as "live
                // casino". The result must match the resource key name exactly, or the lookup
                // misses.
                __builder.AddContent(115, L[cat.ToLowerInvariant().Replace("_", " ").ToPascalCase()]);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
