/*
 * Renders an HTML block's body as raw markup in a div, adding padding only when the block is
 * placed inside a ColumnBlock.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

public sealed class HtmlBlock : ComponentBase
{
    [CascadingParameter(Name = "ColumnBlock")]
    public ColumnBlock? Column { get; set; }
    [Parameter]
    public HtmlBlockDto Model { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h-full " + (Column != null ? "p-5 xl:p-8" : "") + " order-2 xl:order-none");
        // Casting to MarkupString inserts the body as HTML rather than as encoded text.
        builder.AddContent(2, (MarkupString)Model.Body.Value);
        builder.CloseElement();
    }
}
