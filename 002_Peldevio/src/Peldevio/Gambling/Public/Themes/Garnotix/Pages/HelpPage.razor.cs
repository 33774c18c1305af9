/*
 * Renders a help page for the slug route in the Garnotix theme, using state from BaseHelpPage.
 * NotFound chooses between a not-found view and the content, IsLoading drives the loading wrapper,
 * and Page supplies the title and blocks. BuildRenderTree builds the outer frame, and
 * RenderPageContent fills it as the wrapper's child content.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/help/{slug}")]
public class HelpPage : BaseHelpPage
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "p-4 xl:px-6 xl:mt-24 xl:mx-auto container");
		builder.OpenComponent<Template>(2);
		// NotFound is wrapped in a Func<bool> rather than passed as a value, so Template reads it
		// through the delegate.
		builder.AddAttribute(3, "If", new Func<bool>(() => NotFound));
		builder.AddAttribute(4, "Then", (RenderFragment)(notFound =>
		{
			notFound.OpenComponent<PageNotFound>(5);
			notFound.CloseComponent();
		}));
		builder.AddAttribute(6, "Else", (RenderFragment)(content =>
		{
			content.OpenComponent<PageAlert>(7);
			content.CloseComponent();
			content.OpenComponent<LoadingIndicator>(8);
			content.AddAttribute(9, "FadeIn", true);
			content.AddAttribute(10, "FadeInDuration", TimeSpan.FromMilliseconds(50));
			content.AddAttribute(11, "Class", "min-h-half h-full");
			// IsLoading.Value is read when this fragment renders, so a later change appears only
			// after the page renders again.
			content.AddAttribute(12, "Initializing", IsLoading.Value);
			content.AddAttribute(13, "ChildContent", (RenderFragment)RenderPageContent);
			content.CloseComponent();
		}));
		builder.CloseComponent();
		builder.CloseElement();
	}

	private void RenderPageContent(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "h1");
		builder.AddAttribute(1, "class", "text-center");
		// The null-conditional lets the heading render empty while Page is still null, and the
		// block loop below is skipped in that case.
		builder.AddContent(2, Page?.Title);
		builder.CloseElement();
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "mt-6 text-justify");
		if (Page != null)
		{
			foreach (var block in Page.Blocks)
			{
				// Every pass of the loop reuses sequence numbers 5 to 13. SetKey with block.Id
				// lets the diff match each BlockWrapper to its block when blocks are added,
				// removed or reordered.
				builder.OpenElement(5, "div");
				builder.AddAttribute(6, "class", "content-block");
				builder.OpenElement(7, "div");
				builder.AddAttribute(8, "class", "container");
				builder.OpenComponent<BlockWrapper>(9);
				builder.AddAttribute(10, "Model", block);
				builder.SetKey(block.Id);
				builder.CloseComponent();
				builder.CloseElement();
				builder.CloseElement();
			}
		}
		builder.CloseElement();
	}
}
