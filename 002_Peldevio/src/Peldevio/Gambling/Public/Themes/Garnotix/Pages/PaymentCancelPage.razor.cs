/*
 * Shows a cancelled-payment screen: an animated warning icon above a localized heading. It answers
 * on the payment cancel route and on both profile cancel-deposit routes.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/payment/cancel/{code?}")]
[Route("/profile/canceldeposit")]
[Route("/{lang}/profile/canceldeposit")]
public class PaymentCancelPage : BasePage
{
	/// <summary>
	/// Filled from the optional code segment of /payment/cancel/{code?}. The two profile routes
	/// carry no such segment, so on those routes it keeps its default null.
	/// </summary>
	[Parameter]
	public string Code { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "p-2 flex flex-col items-center justify-center min-h-half mt-4 lg:px-6 lg:mt-36");
		builder.OpenComponent<Animation>(2);
		// The rubber-band effect plays once the page runs in the browser, not while prerendering.
		builder.AddAttribute(3, "Enabled", !IsPrerender());
		builder.AddAttribute(4, "Effect", Effect.RubberBand);
		// The rubber-band effect runs over one second.
		builder.AddAttribute(5, "Speed", TimeSpan.FromMilliseconds(1000));
		builder.AddAttribute(6, "ChildContent", (RenderFragment)(icon =>
		{
			icon.OpenComponent<Icon>(7);
			// The icon is sized to 8em by an inline style, alongside Size large and the warning
			// color.
			icon.AddAttribute(8, "Path", "fas fa-exclamation-circle");
			icon.AddAttribute(9, "Style", "font-size: 8em");
			icon.AddAttribute(10, "Size", "large");
			icon.AddAttribute(11, "Color", "warning");
			icon.CloseComponent();
		}));
		builder.CloseComponent();
		builder.OpenElement(12, "div");
		builder.AddAttribute(13, "class", "flex flex-col gap-y-4 text-center my-8 leading-7");
		builder.OpenElement(14, "h3");
		builder.AddAttribute(15, "class", "text-2xl lg:text-3xl");
		// The heading text comes from the localizer under the PaymentCancelled key, and .Value
		// takes the resolved string.
		builder.AddContent(16, L["PaymentCancelled"].Value);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}
}
