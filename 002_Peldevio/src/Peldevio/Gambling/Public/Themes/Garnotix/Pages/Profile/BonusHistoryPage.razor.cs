/*
 * Renders the player's bonus history page. It reads its data from the base page: the current menu
 * entry, the paged bonus list, the active bonus progress views and the currency sign. A header
 * with an icon and a title sits above a loading indicator. That indicator wraps a grid of bonus
 * cards and a pager. Active bonuses are matched by Id against the active bonus views to add payout
 * and wagering progress rows. Page changes go back to the base page's OnPageChanged handler, which
 * supplies the data for the next render.
 */
namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile;

using System;
using System.Linq;
using System.Threading.Tasks;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Tjt.Models;

/// <summary>
/// Served at /profile/bonus-history; all state and handlers used below are inherited from
/// BaseBonusHistoryPage.
/// </summary>
[Route("/profile/bonus-history")]
public class BonusHistoryPage : BaseBonusHistoryPage
{
	/// <summary>
	/// The integer passed with each builder call is a fixed sequence number that Blazor's diff uses
	/// to match nodes between renders, so each call site keeps its own constant number.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "container p-4 xl:px-6 xl:mt-24 space-y-6");
		__builder.OpenElement(2, "div");
		__builder.AddAttribute(3, "class", "flex justify-center items-center");
		// The outer header div is emitted either way, so only the icon and title disappear when no
		// menu entry is set.
		if (base.CurrentMenu != null)
		{
			__builder.OpenComponent<Peldevio.Gambling.Public.Themes.Basic.Shared.CircleIcon>(4);
			__builder.AddAttribute(5, "Icon", RuntimeHelpers.TypeCheck<string>(base.CurrentMenu?.Icon.AsT0));
			__builder.AddAttribute(6, "Size", RuntimeHelpers.TypeCheck<GamingIconSize>(GamingIconSize.Xxl));
			__builder.CloseComponent();
			__builder.OpenElement(7, "h4");
			__builder.AddAttribute(8, "class", "text-center my-6");
			__builder.AddContent(9, base.CurrentMenu?.DisplayName);
			__builder.CloseElement();
		}
		__builder.CloseElement();
		__builder.AddMarkupContent(10, "\r\n\r\n    ");
		__builder.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.LoadingIndicator>(11);
		__builder.AddAttribute(12, "FadeIn", true);
		// Initializing is true while History is still null, and Visible follows the base page's
		// IsLoading flag.
		__builder.AddAttribute(13, "Initializing", RuntimeHelpers.TypeCheck<bool>(History == null));
		__builder.AddAttribute(14, "Class", "min-h-half space-y-6");
		__builder.AddAttribute(15, "Visible", RuntimeHelpers.TypeCheck<bool>(this.IsLoading.Value));
		// The child fragment is a delegate, so it reads History afresh each time the indicator
		// renders it.
		__builder.AddAttribute(16, "ChildContent", (RenderFragment)delegate(RenderTreeBuilder __builder2)
		{
			// An empty list shows the localized NoBonuses message, but the empty grid and the
			// pager below are still rendered.
			if (History.List.Count == 0)
			{
				__builder2.OpenElement(17, "div");
				__builder2.AddAttribute(18, "class", "grid gap-4 my-2 px-4 py-2 rounded-md grid-cols-2 bg-white/10");
				__builder2.AddContent(19, (string)base.L["NoBonuses"]);
				__builder2.CloseElement();
			}
			__builder2.OpenElement(20, "div");
			__builder2.AddAttribute(21, "class", "grid lg:grid-cols-2 xl:grid-cols-4 gap-2 lg:gap-4");
			foreach (BonusDto bonus in History.List)
			{
				__builder2.OpenElement(22, "div");
				// Active bonuses get a card spanning four columns and centred on large screens,
				// while others use one grid cell.
				__builder2.AddAttribute(23, "class", "rounded-md bg-white/10 " + ((bonus.Status == PostingStatus.Active) ? "lg:col-span-4 lg:mx-auto" : ""));
				// Keying each card by bonus Id lets Blazor reuse or move the right card when the
				// page content changes.
				__builder2.SetKey(bonus.Id);
				if (bonus.Status == PostingStatus.Active)
				{
					// For an active bonus the matching BonusView entries are looked up by Id; no
					// match gives no progress row, and several matches give one row each.
					foreach (Peldevio.Gambling.Models.BonusView item in base.ActiveBonuses.Where(w => w.Id == bonus.Id))
					{
						__builder2.OpenElement(24, "div");
						__builder2.AddAttribute(25, "class", "py-1 ");
						__builder2.SetKey(item.Created);
						__builder2.OpenElement(26, "div");
						__builder2.AddAttribute(27, "class", "flex justify-between text-white/40 px-2");
						__builder2.OpenElement(28, "div");
						__builder2.AddAttribute(29, "class", "mb-1 text-base font-medium text-success");
						// The left figure is the bonus money payout, shown in the success colour,
						// and the right one is the amount still left to wager.
						__builder2.AddContent(30, (string)Currency.Create(base.CurrencySign, item.BonusMoneyPayout));
						__builder2.CloseElement();
						__builder2.AddMarkupContent(31, "\r\n                                    ");
						__builder2.OpenElement(32, "div");
						__builder2.AddAttribute(33, "class", "mb-1 text-base font-medium");
						__builder2.AddContent(34, (string)Currency.Create(base.CurrencySign, item.LeftToWager.Value));
						__builder2.CloseElement();
						__builder2.CloseElement();
						__builder2.AddMarkupContent(35, "\r\n\r\n                                ");
						__builder2.OpenElement(36, "div");
						__builder2.AddAttribute(37, "class", "w-full bg-gray-200 rounded-full h-1 ");
						__builder2.OpenElement(38, "div");
						__builder2.AddAttribute(39, "class", "bg-success h-1 rounded-full");
						// The percentage is formatted with no decimals, so a WageredPercent of
						// 37.6 gives "width: 38%"; the value is not clamped here.
						__builder2.AddAttribute(40, "style", "width: " + $"{item.WageredPercent:0}%");
						__builder2.CloseElement();
						__builder2.CloseElement();
						__builder2.CloseElement();
					}
				}
				__builder2.OpenElement(41, "div");
				__builder2.AddAttribute(42, "class", "flex gap-4 p-2");
				__builder2.OpenElement(43, "div");
				__builder2.AddAttribute(44, "class", "flex gap-x-2 grow");
				__builder2.OpenElement(45, "span");
				__builder2.AddAttribute(46, "class", "flex items-center gap-x-1");
				// Only Sports and Casino kinds get an icon; any other kind leaves this span empty.
				if (bonus.Kind == BonusKind.Sports)
				{
					__builder2.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.Icon>(47);
					__builder2.AddAttribute(48, "Path", RuntimeHelpers.TypeCheck<string>(GamblingIcons.Sports));
					__builder2.AddAttribute(49, "Color", "primary");
					__builder2.AddAttribute(50, "ViewBox", "0 0 37 36");
					__builder2.AddAttribute(51, "width", "48");
					__builder2.AddAttribute(52, "height", "48");
					__builder2.AddAttribute(53, "Size", "xl");
					__builder2.CloseComponent();
				}
				else if (bonus.Kind == BonusKind.Casino)
				{
					__builder2.OpenComponent<Tjt.AspNetCore.WebAssembly.Theming.Components.Icon>(54);
					__builder2.AddAttribute(55, "Path", RuntimeHelpers.TypeCheck<string>(GamblingIcons.Casino));
					__builder2.AddAttribute(56, "Color", "primary");
					__builder2.AddAttribute(57, "ViewBox", "0 0 37 36");
					__builder2.AddAttribute(58, "width", "48");
					__builder2.AddAttribute(59, "height", "48");
					__builder2.AddAttribute(60, "Size", "xl");
					__builder2.CloseComponent();
				}
				__builder2.CloseElement();
				__builder2.AddMarkupContent(61, "\r\n                            ");
				__builder2.OpenElement(62, "div");
				__builder2.AddAttribute(63, "class", "flex flex-col gap-1");
				__builder2.OpenElement(64, "span");
				__builder2.AddAttribute(65, "class", "text-xs text-white/40");
				__builder2.AddContent(66, bonus.Created.ToString("dd.MM.yyyy HH:mm"));
				__builder2.CloseElement();
				__builder2.AddMarkupContent(67, "\r\n                                ");
				__builder2.OpenElement(68, "span");
				__builder2.AddContent(69, bonus.Name);
				__builder2.CloseElement();
				__builder2.AddMarkupContent(70, "\r\n                                ");
				__builder2.OpenElement(71, "i");
				// Pending and Active show a check, Paused and Suspended show a pause, and
				// Completed and Wagered show a double check. Any other status, including values
				// not listed, falls to the red cross.
				string statusClass = bonus.Status switch
				{
					PostingStatus.Pending or PostingStatus.Active => "text-success fa-check",
					PostingStatus.Paused or PostingStatus.Suspended => "text-primary fa-pause",
					PostingStatus.Completed or PostingStatus.Wagered => "text-success fa-check-double",
					_ => "text-error fa-xmark"
				};
				__builder2.AddAttribute(72, "class", "fa-solid text-xl " + statusClass);
				__builder2.CloseElement();
				__builder2.CloseElement();
				__builder2.CloseElement();
				__builder2.AddMarkupContent(73, "\r\n\r\n                        ");
				__builder2.OpenElement(74, "div");
				__builder2.AddAttribute(75, "class", "flex flex-col gap-1");
				__builder2.OpenElement(76, "span");
				__builder2.AddAttribute(77, "class", "text-right");
				// The right column shows, in order, the bonus amount, the wagering multiplier and
				// the total amount to wager.
				__builder2.AddContent(78, (string)Currency.Create(base.CurrencySign, bonus.BonusAmountValue));
				__builder2.CloseElement();
				__builder2.AddMarkupContent(79, "\r\n                            ");
				__builder2.OpenElement(80, "span");
				__builder2.AddAttribute(81, "class", "text-right");
				__builder2.AddContent(82, "x ");
				// "N2" gives two decimals with group separators, so a requirement of 35 reads "x
				// 35.00".
				__builder2.AddContent(83, bonus.WageringRequirement.ToString("N2"));
				__builder2.CloseElement();
				__builder2.AddMarkupContent(84, "\r\n                            ");
				__builder2.OpenElement(85, "span");
				__builder2.AddAttribute(86, "class", "text-right");
				__builder2.AddContent(87, (string)Currency.Create(base.CurrencySign, bonus.WageringAmountValue));
				__builder2.CloseElement();
				__builder2.CloseElement();
				__builder2.CloseElement();
				__builder2.CloseElement();
			}
			__builder2.CloseElement();
			__builder2.AddMarkupContent(88, "\r\n        ");
			__builder2.OpenElement(89, "div");
			__builder2.AddAttribute(90, "class", "mt-2");
			__builder2.OpenComponent<Peldevio.Gambling.Public.Themes.Basic.Shared.HtmlPager>(91);
			__builder2.AddAttribute(92, "Pager", RuntimeHelpers.TypeCheck<Peldevio.Gambling.Dtos.GridPagerDto>(History.Pager));
			// Creating the callback with this as receiver makes the page re-render after the
			// inherited OnPageChanged task completes.
			__builder2.AddAttribute(93, "OnPageChanged", RuntimeHelpers.TypeCheck<EventCallback<int>>(EventCallback.Factory.Create<int>(this, new Func<int, Task>(base.OnPageChanged))));
			__builder2.CloseComponent();
			__builder2.CloseElement();
		});
		__builder.CloseComponent();
		__builder.CloseElement();
	}
}
