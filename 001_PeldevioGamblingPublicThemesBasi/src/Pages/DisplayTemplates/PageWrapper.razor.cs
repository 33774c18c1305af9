/*
 * Renders a CMS page as a centered title heading followed by a container with one BlockWrapper per
 * page block, each inside its own content-block and container divs; with a null Page, only the
 * empty heading and the empty container are emitted.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;

public class PageWrapper : ComponentBase
{
    [Parameter] public PageBaseDto? Page { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h1");
        builder.AddAttribute(1, "class", "text-center");
        builder.AddContent(2, Page?.Title);
        builder.CloseElement();
        builder.AddMarkupContent(3, "\r\n\r\n");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "mt-8 text-justify");
        if (Page != null)
        {
            foreach (var block in Page.Blocks)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "content-block");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "container");
                builder.OpenComponent<BlockWrapper>(10);
                builder.AddAttribute(11, "Model", block);
                // Sequence numbers repeat on every loop pass, so keying by block Id lets the
                // renderer match each BlockWrapper to its block when blocks are added, removed or
                // reordered.
                builder.SetKey(block.Id);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }
}
