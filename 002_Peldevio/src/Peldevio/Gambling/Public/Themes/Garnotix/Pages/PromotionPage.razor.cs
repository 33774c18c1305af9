/*
 * Renders one promotion for the slug route. The page has a back link to the promotions list, then
 * a loading wrapper that shows PageNotFound when NotFound is set and RenderPromotion otherwise.
 * RenderPromotion reads Bonus from BasePromotionPage and lays out an image, a title, optional
 * requirement lines built from the bonus terms, and the description body. Every element opened
 * here carries the same valueless ScopeAttribute.
 */
using System.Extensions.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Public.Themes.Basic.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Fields;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/promotion/{slug}")]
public class PromotionPage : BasePromotionPage
{
	/// <summary>
	/// Added with no value to each element this class opens. Components such as Icon,
	/// LoadingIndicator and ImageField do not receive it.
	/// </summary>
	private const string ScopeAttribute = "b-m2ohht2mb7";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "xl:mt-24 container");
		builder.AddAttribute(2, ScopeAttribute);
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "my-2 mb-8");
		builder.AddAttribute(5, ScopeAttribute);
		builder.OpenElement(6, "a");
		// The href is relative, so the browser resolves it against the document's base URL.
		builder.AddAttribute(7, "href", "promotions");
		builder.AddAttribute(8, "class", "flex items-center gap-x-2");
		builder.AddAttribute(9, ScopeAttribute);
		builder.OpenElement(10, "div");
		builder.AddAttribute(11, "class", "border-white/25 border rounded-full w-8 h-8 flex items-center justify-center");
		builder.AddAttribute(12, ScopeAttribute);
		builder.OpenComponent<Icon>(13);
		builder.AddAttribute(14, "Path", "fa-solid fa-chevron-left");
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenElement(15, "span");
		builder.AddAttribute(16, ScopeAttribute);
		builder.AddContent(17, L["Back"].Value);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenComponent<LoadingIndicator>(18);
		builder.AddAttribute(19, "FadeIn", true);
		builder.AddAttribute(20, "Initializing", IsLoading.Value);
		builder.AddAttribute(21, "Class", "min-h-half h-full");
		// NotFound goes in as IsFaulted, paired with a template that renders PageNotFound.
		builder.AddAttribute(22, "IsFaulted", NotFound);
		builder.AddAttribute(23, "FaultedContentTemplate", (RenderFragment)(notFound =>
		{
			notFound.OpenComponent<PageNotFound>(24);
			notFound.CloseComponent();
		}));
		builder.AddAttribute(25, "ChildContent", (RenderFragment)RenderPromotion);
		builder.CloseComponent();
		builder.CloseElement();
	}

	private void RenderPromotion(RenderTreeBuilder builder)
	{
		// When there is no Bonus or no Content, the child content renders nothing instead of
		// reaching the reads below.
		if (Bonus?.Content == null)
		{
			return;
		}

		var description = Bonus.Content.Description;

		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "grid gap-4 mb-8");
		builder.AddAttribute(2, ScopeAttribute);
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "relative h-full w-full cursor-pointer min-h-[260px] ");
		builder.AddAttribute(5, ScopeAttribute);
		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "bg-center bg-cover w-full h-96 rounded-t-2xl bg-no-repeat flex items-center mb-2 max-lg:bg-[80%_center]");
		builder.AddAttribute(8, "role", "img");
		// Falls back to BonusDisplayName when the image has no alt text.
		builder.AddAttribute(9, "aria-label", description.Image.Media.AltText ?? Bonus.BonusDisplayName);
		builder.AddAttribute(10, ScopeAttribute);
		builder.OpenComponent<ImageField>(11);
		builder.AddAttribute(12, "Model", Bonus.Content?.Description.Image);
		builder.AddAttribute(13, "ObjectPosition", default(ObjectPosition));
		builder.AddAttribute(14, "Class", "h-full w-full rounded-t-2xl ");
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenElement(15, "div");
		builder.AddAttribute(16, "class", "title lg:mt-8");
		builder.AddAttribute(17, ScopeAttribute);
		builder.AddContent(18, BaseDomComponent.Html(description.Title.Value));
		builder.CloseElement();
		builder.CloseElement();
		builder.OpenElement(19, "div");
		builder.AddAttribute(20, "class", "promotion-desc relative text-sm");
		builder.AddAttribute(21, ScopeAttribute);
		// Only an explicit true in AutoContentHidden hides the generated requirement lines, and a
		// null field shows them. The body is added either way.
		if (!(description.AutoContentHidden?.Value ?? false))
		{
			// When CurrentUser.IsAuthenticated, the predicate compares each limit's Currency to
			// Currency. If limits of 10 EUR and 20 USD both pass, this yields "10 EUR/ 20 USD".
			var minDeposits = Bonus.DepositLimits
				.WhereIIf(CurrentUser.IsAuthenticated, w => w.Currency == Currency)
				.Select(s => $"{s.MinValue} {s.Currency}")
				.JoinAsString("/ ");
			builder.OpenElement(22, "p");
			builder.AddAttribute(23, ScopeAttribute);
			builder.AddContent(24, L["MinDepositRequirements", minDeposits].Value);
			builder.CloseElement();

			// Uses the same filter with MaxValue, and the result fills the MaxBonusRequirements
			// text after BonusPercent.
			var maxBonuses = Bonus.DepositLimits
				.WhereIIf(CurrentUser.IsAuthenticated, w => w.Currency == Currency)
				.Select(s => $"{s.MaxValue} {s.Currency}")
				.JoinAsString("/ ");
			builder.OpenElement(25, "p");
			builder.AddAttribute(26, ScopeAttribute);
			builder.AddContent(27, L["MaxBonusRequirements", Bonus.BonusPercent, maxBonuses].Value);
			builder.CloseElement();

			// Casino bonuses get the casino wording, and every other BonusKind gets the sport key.
			var wageringKey = Bonus.BonusKind == BonusKind.Casino
				? "WageringRequirementsCasino"
				: "WageringRequirementsSport";
			builder.OpenElement(28, "p");
			builder.AddAttribute(29, ScopeAttribute);
			// The coefficient is formatted to one decimal place in the current culture, so 35
			// becomes "35.0".
			builder.AddContent(30, L[wageringKey, Bonus.BonusTurnover, Bonus.WageringCoefficient.ToString("0.0")].Value);
			builder.CloseElement();

			builder.OpenElement(31, "p");
			builder.AddAttribute(32, ScopeAttribute);
			builder.AddContent(33, L["BonusExpireRequirements", (int)Bonus.BonusValidity].Value);
			builder.CloseElement();
			builder.OpenElement(34, "p");
			builder.AddAttribute(35, ScopeAttribute);
			builder.AddContent(36, L["BonusActivityRequirements"].Value);
			builder.CloseElement();
		}
		// Added after any requirement lines, so the body always follows them inside the
		// promotion-desc div.
		builder.AddContent(37, BaseDomComponent.Html(description.Body.Value));
		builder.CloseElement();
		builder.CloseElement();
	}
}
