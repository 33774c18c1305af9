/*
 * Renders the promotions page body: first every block of the CMS page, each in a container through
 * BlockWrapper. Then, when Bonuses is set, a three-column grid of cards follows, each linking to
 * promotion/{Id}.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Fields;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

public partial class PromotionsPage
{
	/// <summary>
	/// The CMS page's blocks, then the promotion cards: image, title and excerpt of each bonus, each
	/// leading to its own page.
	/// </summary>
	private void RenderPromotions(RenderTreeBuilder builder)
	{
		// A null Page or null Blocks yields an empty loop. The SetKey on block.Id keeps each
		// block's component when blocks are reordered.
		foreach (var block in Page?.Blocks ?? [])
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "content-block");
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "container p-1");
			builder.OpenComponent<BlockWrapper>(4);
			builder.AddAttribute(5, "Model", block);
			builder.SetKey(block.Id);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();
		}

		// A null Bonuses skips the grid entirely, while an empty list still renders an empty grid
		// div.
		if (Bonuses == null)
		{
			return;
		}

		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "grid md:grid-cols-3 gap-4 mb-8");
		foreach (var bonus in Bonuses)
		{
			var description = bonus.Content?.Description;
			builder.OpenElement(8, "a");
			builder.SetKey(bonus.Id);
			builder.AddAttribute(9, "href", $"promotion/{bonus.Id}");
			builder.AddAttribute(10, "class", "promotion-card flex flex-col rounded-2xl bg-surface overflow-hidden no-underline");
			if (description?.Image.HasValue == true)
			{
				builder.OpenComponent<ImageField>(11);
				builder.AddAttribute(12, "Model", description.Image);
				builder.AddAttribute(13, "Class", "w-full h-32 object-cover");
				builder.CloseComponent();
			}
			builder.OpenElement(14, "h3");
			builder.AddAttribute(15, "class", "px-4 pt-4");
			// The title falls back to BonusDisplayName when there is no description or its
			// Title.Value is null or empty.
			builder.AddContent(16, string.IsNullOrEmpty(description?.Title.Value) ? bonus.BonusDisplayName : description.Title.Value);
			builder.CloseElement();
			builder.OpenElement(17, "div");
			builder.AddAttribute(18, "class", "px-4 pb-4 text-sm");
			builder.AddContent(19, BaseDomComponent.Html(description?.Excerpt.Value));
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
	}
}
