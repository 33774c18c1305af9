/*
 * Shows the screen a payment return lands on. It has the same animated warning icon as the cancel
 * page, then a thank-you heading and a purchase-questions line, with no deposit success message.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/payment/return/{code?}")]
public class PaymentReturnPage : BasePage
{
	/// <summary>
	/// Bound from the optional code segment of /payment/return/{code?}, and a request without that
	/// segment leaves the property null.
	/// </summary>
	[Parameter]
	public string Code { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "p-2 flex flex-col items-center justify-center min-h-half mt-4 lg:px-6 lg:mt-36");
		builder.OpenComponent<Animation>(2);
		builder.AddAttribute(3, "Enabled", !IsPrerender());
		builder.AddAttribute(4, "Effect", Effect.RubberBand);
		builder.AddAttribute(5, "Speed", TimeSpan.FromMilliseconds(1000));
		builder.AddAttribute(6, "ChildContent", (RenderFragment)(icon =>
		{
			icon.OpenComponent<Icon>(7);
			// The path, size and color match the cancel page, so both pages show the same warning
			// icon.
			icon.AddAttribute(8, "Path", "fas fa-exclamation-circle");
			icon.AddAttribute(9, "Style", "font-size: 8em");
			icon.AddAttribute(10, "Size", "large");
			icon.AddAttribute(11, "Color", "warning");
			icon.CloseComponent();
		}));
		builder.CloseComponent();
		builder.OpenElement(12, "div");
		builder.AddAttribute(13, "class", "flex flex-col gap-y-4 text-center mb-8 leading-7");
		builder.OpenElement(14, "h1");
		builder.AddAttribute(15, "class", "text-4xl lg:text-6xl p-8");
		builder.AddContent(16, L["ThankYou"].Value);
		builder.CloseElement();
		// This h4 has no class, unlike the matching line on the complete page, so it takes the
		// default heading styling.
		builder.OpenElement(17, "h4");
		builder.AddContent(18, L["PurchaseQuestions"].Value);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}
}
