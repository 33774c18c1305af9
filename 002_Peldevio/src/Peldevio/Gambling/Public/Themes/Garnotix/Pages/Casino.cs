/*
 * Renders the casino page: a banner block fed by a page loaded at initialisation, then a loading
 * wrapper around a game list. OnInitAsync loads the page and then runs the base initialisation.
 * BuildRenderTree passes the page to Banners and hands BuildGameList to LoadingIndicator as its
 * child content. The game list draws filters, a responsive grid of game cards and a load-more
 * button. Filter edits flow back through callbacks into the base class's wrapped selection and
 * search values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Public.Themes.Basic.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Public.Themes.Garnotix.Pages.DisplayTemplates;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Icons;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/casino")]
public class Casino : BaseCasinoPage
{
	/// <summary>
	/// Tells the base page which gateway's games this page lists.
	/// </summary>
	protected override GamingGatewayType GamingGatewayType => GamingGatewayType.Casino;
	protected StandardPageDto? Page { get; set; }

	public Casino()
	{
		// Set in the constructor so the page size is already in place when any initialisation
		// runs.
		PageSize = 50;
	}

	protected override async Task OnInitAsync()
	{
		// The page is loaded and a render is requested before the base initialisation is awaited,
		// so the banners can appear while that work is still pending.
		Page = await PageLoader.LoadPageAsync<StandardPageDto>();
		StateHasChanged();
		await base.OnInitAsync();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are fixed literals so the render diff can match frames between renders;
		// a new frame needs a number not used elsewhere in the same method.
		builder.OpenComponent<Banners>(0);
		builder.AddAttribute(1, "Page", Page);
		builder.CloseComponent();

		builder.OpenComponent<LoadingIndicator>(3);
		builder.AddAttribute(4, "FadeIn", true);
		// Initializing stays true while Games is still null, separating first load from later
		// reloads.
		builder.AddAttribute(5, "Initializing", Games == null);
		builder.AddAttribute(6, "Class", "min-h-half container");
		builder.AddAttribute(7, "Visible", IsLoading.Value);
		// The method group is cast to RenderFragment so the list is built inside the indicator's
		// own render.
		builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildGameList);
		builder.CloseComponent();
	}

	private void BuildGameList(RenderTreeBuilder builder)
	{
		// When the full game list is empty this heading is shown, but there is no early return, so
		// the filters and grid below still render.
		if (Games.Count == 0)
		{
			builder.OpenElement(9, "h4");
			builder.AddAttribute(10, "class", "px-4 py-8 text-center rounded-md bg-white/10");
			builder.AddContent(11, L["NotGames"].Value);
			builder.CloseElement();
		}

		builder.OpenElement(12, "div");
		builder.OpenComponent<CasinoFilter>(13);
		builder.AddAttribute(14, "Categories", Categories);
		builder.AddAttribute(15, "Providers", Providers);
		builder.AddAttribute(16, "SelectedCategories", SelectedCategories.Value);
		builder.AddAttribute(17, "SelectedCategoriesChanged",
			EventCallback.Factory.Create<List<string>>(this, value => SelectedCategories.Value = value));
		builder.AddAttribute(18, "SelectedProviders", SelectedProviders.Value);
		builder.AddAttribute(19, "SelectedProvidersChanged",
			EventCallback.Factory.Create<List<string>>(this, value => SelectedProviders.Value = value));
		builder.AddAttribute(20, "Search", Search.Value);
		builder.AddAttribute(21, "SearchChanged",
			EventCallback.Factory.Create<string>(this, value => Search.Value = value));
		builder.CloseComponent();
		builder.CloseElement();

		builder.OpenElement(23, "div");
		builder.AddAttribute(24, "class", "grid grid-cols-2 gap-2 md:grid-cols-3 lg:grid-cols-4 2xl:grid-cols-5 lg:gap-4 mt-2");
		// When the current page has no games, for example because the filters exclude everything,
		// a single panel spanning the grid columns takes the place of the cards.
		if (PagedGames.Count == 0)
		{
			builder.OpenElement(25, "div");
			builder.AddAttribute(26, "class", "col-span-2 md:col-span-3 xl:col-span-4 2xl:col-span-5 px-4 py-8 text-center rounded-md bg-white/10");
			builder.OpenElement(27, "h6");
			builder.AddContent(28, L["NotFound"].Value);
			builder.CloseElement();
			builder.OpenElement(30, "span");
			builder.AddContent(31, L["FilterNotFound"].Value);
			builder.CloseElement();
			builder.CloseElement();
		}

		foreach (var game in PagedGames)
		{
			builder.OpenElement(32, "div");
			builder.AddAttribute(33, "class", "relative group cursor-pointer");
			// The key joins provider and FrontId, so provider "A" with FrontId "12" gives "A12";
			// it lets the diff keep each card's elements when games are appended or reordered.
			builder.SetKey(game.Provider + game.FrontId);

			builder.OpenElement(34, "div");
			builder.AddAttribute(35, "class", "h-32 rounded-lg bg-gray-700/30 md:h-48 relative overflow-hidden hover:outline hover:outline-offset-1 hover:outline-primary");

			builder.OpenElement(36, "div");
			builder.AddAttribute(37, "class", "absolute rounded-lg top-0 bottom-0 left-0 right-0 bg-cover bg-pos-center bg-no-repeat");
			// The thumbnail URL is built from the CDN root, the lowercased gateway and the thumb
			// name: with Gateway "Xyz" and Thumb "t.jpg" it reads {CdnUrl}/games/xyz/t.jpg.
			builder.AddAttribute(38, "style", $"background-image: url(\"{CdnUrl}/games/{game.Gateway.ToLowerInvariant()}/{game.Thumb}\");");
			builder.CloseElement();

			builder.OpenElement(40, "div");
			builder.AddAttribute(41, "role", "button");
			builder.AddAttribute(42, "tabindex", "0");
			builder.AddAttribute(43, "class", "game-card-overlay opacity-0 group-hover:opacity-100 transition-opacity bg-black/80 flex justify-center items-center absolute inset-0");

			builder.OpenElement(44, "div");
			builder.AddAttribute(45, "class", "flex flex-col items-center w-100");

			builder.OpenElement(46, "div");
			builder.AddAttribute(47, "class", "flex flex-col items-center");
			// Only this inner block runs game.OnClick; stopping propagation and preventing default
			// keep the click from reaching outer elements or triggering browser behaviour.
			builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, game.OnClick));
			builder.AddEventStopPropagationAttribute(49, "onclick", true);
			builder.AddEventPreventDefaultAttribute(50, "onclick", true);

			builder.OpenElement(51, "span");
			builder.AddAttribute(52, "role", "button");
			builder.AddAttribute(53, "tabindex", "0");
			builder.AddAttribute(54, "class", "play-real-btn mb-1 md:mb-md-2");
			builder.OpenComponent<CircleIcon>(55);
			builder.AddAttribute(56, "Icon", "fas fa-play");
			builder.AddAttribute(57, "Size", GamingIconSize.XL);
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(59, "span");
			builder.AddAttribute(60, "class", "game-card-overlay-title text-white text-center truncate font-h6 mb-1");
			builder.AddContent(61, game.Title);
			builder.CloseElement();

			builder.OpenElement(63, "span");
			builder.AddAttribute(64, "class", "game-card-overlay-title text-white text-center truncate font-h6");
			builder.AddContent(65, game.ProviderTitle);
			builder.CloseElement();
			builder.CloseElement();

			// The demo button appears only for games with fun mode enabled and routes to the
			// separate OnClickFun handler.
			if (game.FunModeEnabled)
			{
				builder.OpenElement(66, "button");
				builder.AddAttribute(67, "type", "button");
				builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, game.OnClickFun));
				builder.AddEventStopPropagationAttribute(69, "onclick", true);
				builder.AddEventPreventDefaultAttribute(70, "onclick", true);
				builder.AddAttribute(71, "class", "play-demo-btn mt-2 text-primary hover:underline");
				builder.AddMarkupContent(72, "<span>Play Demo</span>");
				builder.CloseElement();
			}

			// These three closes end, in order, the inner column, the overlay and the card's image
			// frame.
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			// The title under the card is clamped to one line through the --max-lines custom
			// property.
			builder.OpenElement(74, "div");
			builder.OpenElement(75, "span");
			builder.AddAttribute(76, "class", "truncate-clamp text-xs lg:text-lg text-primary");
			builder.AddAttribute(77, "style", "--max-lines: 1");
			builder.AddContent(78, game.Title);
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}
		builder.CloseElement();

		builder.OpenElement(80, "div");
		builder.AddAttribute(81, "class", "w-full flex my-4");
		builder.OpenElement(82, "button");
		// The button bounces while more games can still be fetched; StopLoading drops the
		// animation.
		builder.AddAttribute(83, "class", "btn-icon btn-icon-outline mx-auto text-primary " + (StopLoading ? "" : "animate-bounce"));
		// Disabled during a load so clicks cannot start overlapping loads, and once StopLoading is
		// set.
		builder.AddAttribute(84, "disabled", IsLoading.Value || StopLoading);
		builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadMoreAsync(false)));
		builder.OpenComponent<Icon>(86);
		builder.AddAttribute(87, "Path", FontBootstrap.ArrowDownCircle);
		builder.AddAttribute(88, "ViewBox", "0 0 16 16");
		builder.AddAttribute(89, "width", "36");
		builder.AddAttribute(90, "height", "36");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
	}
}
