/*
 * Shows a deposit success screen: an animated check icon followed by three localized lines, a
 * thank-you heading, a deposit success message and a line about purchase questions. It answers on
 * /payment/complete and on the two profile confirm-deposit routes, with and without a language
 * segment, and declares no parameters of its own.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/payment/complete")]
[Route("/profile/confirmdeposit")]
[Route("/{lang}/profile/confirmdeposit")]
public class PaymentCompletePage : BasePage
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "p-4 flex flex-col items-center justify-center mt-4 min-h-half lg:px-6 lg:mt-36");
		builder.OpenComponent<Animation>(2);
		// Animation is enabled only when not prerendering, as on the cancel and return pages.
		builder.AddAttribute(3, "Enabled", !IsPrerender());
		builder.AddAttribute(4, "Effect", Effect.RubberBand);
		builder.AddAttribute(5, "Speed", TimeSpan.FromMilliseconds(1000));
		builder.AddAttribute(6, "ChildContent", (RenderFragment)(icon =>
		{
			icon.OpenComponent<Icon>(7);
			// Unlike the cancel and return pages, this icon is a check in the success color and
			// sets no Size.
			icon.AddAttribute(8, "Path", "far fa-check-circle");
			icon.AddAttribute(9, "Style", "font-size: 8em");
			icon.AddAttribute(10, "Color", "success");
			icon.CloseComponent();
		}));
		builder.CloseComponent();
		builder.OpenElement(11, "div");
		builder.AddAttribute(12, "class", "flex flex-col gap-y-4 text-center mb-8 leading-7");
		builder.OpenElement(13, "h1");
		builder.AddAttribute(14, "class", "text-4xl lg:text-6xl p-8");
		// The three text lines use fixed sequence numbers 13 to 21, and the diff compares them in
		// that order between renders.
		builder.AddContent(15, L["ThankYou"].Value);
		builder.CloseElement();
		builder.OpenElement(16, "h4");
		builder.AddAttribute(17, "class", "text-lg lg:text-2xl");
		builder.AddContent(18, L["DepositSuccess"].Value);
		builder.CloseElement();
		builder.OpenElement(19, "h4");
		builder.AddAttribute(20, "class", "text-lg lg:text-2xl");
		builder.AddContent(21, L["PurchaseQuestions"].Value);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}
}
