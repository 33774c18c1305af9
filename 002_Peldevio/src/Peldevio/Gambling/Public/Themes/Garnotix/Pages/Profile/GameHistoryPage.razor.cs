/*
 * Renders the profile page at /profile/game-history, drawing its data and paging from
 * BaseGameHistoryPage: CurrentMenu for the header, History with its List of GameActivityDto and
 * its Pager, IsLoading, CurrencySign, the localizer L and the OnPageChanged handler. The header
 * shows only when CurrentMenu is set. Below it come a page alert and a loading indicator that
 * wraps the history grid. Each activity becomes one keyed card with a game-type icon, bet id,
 * time, status icon, game name, payout, odd and stake, and a pager under the grid reports page
 * changes back to the base class.
 */
using System;
using Flurl;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.GameActivities.Dtos;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using System.Extensions;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile;

[Route("/profile/game-history")]
public class GameHistoryPage : BaseGameHistoryPage
{
    /// <summary>
    /// Builds the whole page on each render. The integer passed with every builder call is a fixed
    /// sequence number that the renderer uses to match nodes between renders, so each one must stay
    /// constant for its call site and unique within the method.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container p-4 xl:px-6 xl:mt-24 space-y-6");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "flex justify-center items-center");
        // While CurrentMenu is null the icon and title are skipped, leaving the centred wrapper
        // div empty.
        if (CurrentMenu != null)
        {
            __builder.OpenComponent<CircleIcon>(4);
            // AsT0 reads the first alternative of the menu's Icon value and passes it to
            // CircleIcon as a string.
            __builder.AddAttribute(5, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(CurrentMenu?.Icon.AsT0));
            __builder.AddAttribute(6, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GamingIconSize>(GamingIconSize.XL));
            __builder.CloseComponent();
            __builder.OpenElement(7, "h4");
            __builder.AddAttribute(8, "class", "text-center my-6");
            __builder.AddContent(9, CurrentMenu?.DisplayName);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\r\n\r\n    ");
        __builder.OpenComponent<PageAlert>(11);
        __builder.CloseComponent();
        __builder.AddMarkupContent(12, "\r\n\r\n    ");
        __builder.OpenComponent<LoadingIndicator>(13);
        __builder.AddAttribute(14, "FadeIn", true);
        // Initializing is true until History has been assigned, while Visible is driven separately
        // by IsLoading.Value.
        __builder.AddAttribute(15, "Initializing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(History == null));
        __builder.AddAttribute(16, "Class", "min-h-half h-full space-y-6");
        __builder.AddAttribute(17, "Visible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsLoading.Value));
        // The child content dereferences History, its List and its Pager, so it relies on History
        // being non-null whenever the indicator renders its children.
        __builder.AddAttribute(18, "ChildContent", (RenderFragment)(__builder2 =>
        {
            // An empty list adds a localized NoActivity message, but the grid and pager below are
            // still rendered, the grid simply having no cards.
            if (History.List.Count == 0)
            {
                __builder2.OpenElement(19, "div");
                __builder2.AddAttribute(20, "class", "grid gap-4 my-2 px-4 py-2 rounded-md grid-cols-2 bg-white/10");
                __builder2.AddContent(21, (string)L["NoActivity"]);
                __builder2.CloseElement();
            }
            __builder2.OpenElement(22, "div");
            __builder2.AddAttribute(23, "class", "grid lg:grid-cols-2 xl:grid-cols-4 gap-2 lg:gap-4");
            foreach (GameActivityDto item in History.List)
            {
                __builder2.OpenElement(24, "div");
                __builder2.AddAttribute(25, "class", "grid grid-cols-[auto_1fr_auto] gap-4 p-2 rounded-md bg-white/10 relative");
                // Keying each card by BetId keeps card elements matched to their bets when the
                // list changes after paging. Blazor throws if two cards on one page share a BetId.
                __builder2.SetKey(item.BetId);
                __builder2.OpenElement(26, "span");
                __builder2.AddAttribute(27, "class", "flex items-center gap-x-1");
                // Sport and Casino get their own icons, and any other GameType falls to the
                // LiveCasino icon. All three share the same colour, size and viewBox.
                if (item.GameType == GameGroup.Sport)
                {
                    __builder2.OpenComponent<Icon>(28);
                    __builder2.AddAttribute(29, "Path", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GamblingIcons.Sports));
                    __builder2.AddAttribute(30, "Color", "primary");
                    __builder2.AddAttribute(31, "ViewBox", "0 0 37 36");
                    __builder2.AddAttribute(32, "width", "48");
                    __builder2.AddAttribute(33, "height", "48");
                    __builder2.AddAttribute(34, "Size", "xl");
                    __builder2.CloseComponent();
                }
                else if (item.GameType == GameGroup.Casino)
                {
                    __builder2.OpenComponent<Icon>(35);
                    __builder2.AddAttribute(36, "Path", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GamblingIcons.Casino));
                    __builder2.AddAttribute(37, "Color", "primary");
                    __builder2.AddAttribute(38, "ViewBox", "0 0 37 36");
                    __builder2.AddAttribute(39, "width", "48");
                    __builder2.AddAttribute(40, "height", "48");
                    __builder2.AddAttribute(41, "Size", "xl");
                    __builder2.CloseComponent();
                }
                else
                {
                    __builder2.OpenComponent<Icon>(42);
                    __builder2.AddAttribute(43, "Path", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(GamblingIcons.LiveCasino));
                    __builder2.AddAttribute(44, "Color", "primary");
                    __builder2.AddAttribute(45, "ViewBox", "0 0 37 36");
                    __builder2.AddAttribute(46, "width", "48");
                    __builder2.AddAttribute(47, "height", "48");
                    __builder2.AddAttribute(48, "Size", "xl");
                    __builder2.CloseComponent();
                }
                __builder2.CloseElement();
                __builder2.AddMarkupContent(49, "\r\n\r\n                    ");
                __builder2.OpenElement(50, "div");
                __builder2.AddAttribute(51, "class", "flex flex-col gap-1 truncate justify-center");
                __builder2.OpenElement(52, "span");
                __builder2.AddAttribute(53, "class", "text-xs");
                __builder2.AddContent(54, "#");
                // The leading # is written separately, and the bet id itself goes through
                // TruncateFromBeginning with a limit of 14.
                __builder2.AddContent(55, item.BetId.TruncateFromBeginning(14));
                __builder2.CloseElement();
                __builder2.AddMarkupContent(56, "\r\n                        ");
                __builder2.OpenElement(57, "span");
                __builder2.AddAttribute(58, "class", "text-xs text-white/40");
                // Shown as day.month.year followed by 24-hour time.
                __builder2.AddContent(59, item.CreationTime.ToString("dd.MM.yyyy HH:mm"));
                __builder2.CloseElement();
                __builder2.AddMarkupContent(60, "\r\n                        ");
                __builder2.OpenElement(61, "div");
                __builder2.AddAttribute(62, "class", "flex items-center gap-4");
                __builder2.OpenElement(63, "i");
                // Paid, CashOut, Won and Win count as success and get a green check. Lost and Loss
                // get a red cross. Every other status gets the pause icon in the primary colour.
                __builder2.AddAttribute(64, "class", "fa-solid text-xl " + (
                    item.Status is BetStatus.Paid or BetStatus.CashOut or BetStatus.Won or BetStatus.Win
                        ? "text-success fa-circle-check"
                        : item.Status is BetStatus.Lost or BetStatus.Loss
                            ? "text-error fa-circle-xmark"
                            : "text-primary fa-circle-pause"));
                __builder2.CloseElement();
                // Only sport bets link out. The name points at the relative URL sportsbook, with a
                // goto query parameter of /bet-history built by Flurl. Other games show the name
                // as plain text.
                if (item.GameType == GameGroup.Sport)
                {
                    __builder2.OpenElement(65, "a");
                    __builder2.AddAttribute(66, "href", "sportsbook".SetQueryParam("goto", "/bet-history").ToString());
                    __builder2.AddAttribute(67, "class", "text-xs underline");
                    __builder2.AddContent(68, item.GameName);
                    __builder2.CloseElement();
                }
                else
                {
                    __builder2.OpenElement(69, "span");
                    __builder2.AddAttribute(70, "class", "text-xs");
                    __builder2.AddContent(71, item.GameName);
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(72, "\r\n\r\n                    ");
                __builder2.OpenElement(73, "div");
                __builder2.AddAttribute(74, "class", "flex flex-col gap-1 justify-center");
                __builder2.OpenElement(75, "div");
                __builder2.AddAttribute(76, "class", "flex gap-x-1 items-center self-end");
                // The gift icon marks payouts that include bonus money. The amount beside it is
                // real plus bonus payout, so 10 real and 5 bonus display as 15 with CurrencySign.
                if (item.BonusMoneyPayoutValue > 0m)
                {
                    __builder2.OpenComponent<CircleIcon>(77);
                    __builder2.AddAttribute(78, "Icon", "fas fa-gift");
                    __builder2.CloseComponent();
                }
                __builder2.OpenElement(79, "span");
                __builder2.AddAttribute(80, "class", "text-right");
                __builder2.AddContent(81, (string)Tjt.Models.Currency.Create(CurrencySign, item.RealMoneyPayoutValue + item.BonusMoneyPayoutValue));
                __builder2.CloseElement();
                __builder2.CloseElement();
                // Odd is nullable, so a null Odd fails the > 1 check and shows a dash, as do
                // non-sport bets and odds of 1 or less. An odd of 2.5 shows as 2.50 under N2.
                if (item.Odd > 1 && item.GameType == GameGroup.Sport)
                {
                    __builder2.OpenElement(82, "span");
                    __builder2.AddAttribute(83, "class", "text-right");
                    __builder2.AddContent(84, item.Odd?.ToString("N2"));
                    __builder2.CloseElement();
                }
                else
                {
                    __builder2.AddMarkupContent(85, "<span class=\"text-right\">-</span>");
                }
                __builder2.OpenElement(86, "span");
                // Uses the same status grouping as the icon above and adds no colour for other
                // statuses. The bold amount is the total stake: real plus bonus bet value.
                __builder2.AddAttribute(87, "class", "text-right font-bold " + (
                    item.Status is BetStatus.Paid or BetStatus.CashOut or BetStatus.Won or BetStatus.Win
                        ? "text-success"
                        : item.Status is BetStatus.Lost or BetStatus.Loss
                            ? "text-error"
                            : ""));
                __builder2.AddContent(88, (string)Tjt.Models.Currency.Create(CurrencySign, item.RealMoneyBetValue + item.BonusMoneyBetValue));
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
            __builder2.AddMarkupContent(89, "\r\n\r\n        ");
            __builder2.OpenElement(90, "div");
            __builder2.AddAttribute(91, "class", "mt-2");
            __builder2.OpenComponent<HtmlPager>(92);
            __builder2.AddAttribute(93, "Pager", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Peldevio.Gambling.Dtos.GridPagerDto>(History.Pager));
            // The pager passes the chosen page number to the base class's OnPageChanged. Because
            // the EventCallback is created with this page as receiver, the page re-renders after
            // the handler finishes.
            __builder2.AddAttribute(94, "OnPageChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<int>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, OnPageChanged)));
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
