using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Fields;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

public partial class PromotionsPage
{
	/// <summary>
	/// The promotion cards: image, title and excerpt of each bonus, each leading to its own page.
	/// </summary>
	private void wp(RenderTreeBuilder builder)
	{
		if (Bonuses == null)
		{
			return;
		}

		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "grid md:grid-cols-3 gap-4 mb-8");
		foreach (var bonus in Bonuses)
		{
			var description = bonus.Content?.Description;
			builder.OpenElement(2, "a");
			builder.SetKey(bonus.Id);
			builder.AddAttribute(3, "href", $"promotion/{bonus.Id}");
			builder.AddAttribute(4, "class", "promotion-card flex flex-col rounded-2xl bg-surface overflow-hidden no-underline");
			if (description?.Image.HasValue == true)
			{
				builder.OpenComponent<ImageField>(5);
				builder.AddAttribute(6, "Model", description.Image);
				builder.AddAttribute(7, "Class", "w-full h-32 object-cover");
				builder.CloseComponent();
			}
			builder.OpenElement(8, "h3");
			builder.AddAttribute(9, "class", "px-4 pt-4");
			builder.AddContent(10, string.IsNullOrEmpty(description?.Title.Value) ? bonus.BonusDisplayName : description.Title.Value);
			builder.CloseElement();
			builder.OpenElement(11, "div");
			builder.AddAttribute(12, "class", "px-4 pb-4 text-sm");
			builder.AddContent(13, BaseDomComponent.Html(description?.Excerpt.Value));
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
	}
}
