/*
 * Renders the promotions list page: a localized heading above a LoadingIndicator whose child
 * content is RenderPromotions.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Pages;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/promotions")]
public partial class PromotionsPage : BasePromotionsPage
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "px-2 xl:px-6 xl:mt-24 relative");
		builder.OpenElement(2, "h1");
		builder.AddAttribute(3, "class", "text-center my-2 mb-8");
		builder.AddContent(4, L["Promotions"].Value);
		builder.CloseElement();
		builder.OpenComponent<LoadingIndicator>(5);
		builder.AddAttribute(6, "FadeIn", true);
		// Initializing follows whether Bonuses is null, while Visible follows IsLoading.Value, so
		// the two flags come from different state.
		builder.AddAttribute(7, "Initializing", Bonuses == null);
		builder.AddAttribute(8, "Class", "min-h-screen container");
		builder.AddAttribute(9, "Visible", IsLoading.Value);
		builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderPromotions);
		builder.CloseComponent();
		builder.CloseElement();
	}
}
