/*
 * Renders one FAQ entry: the question as escaped text and the answer inserted as raw HTML markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks.Custom;

public sealed class FaqBlock : ComponentBase
{
    [Parameter]
    public FaqBlockDto Model { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddContent(1, Model.Question.Value);
        builder.CloseElement();
        builder.AddMarkupContent(2, "\r\n");
        builder.OpenElement(3, "div");
        // The MarkupString cast makes Blazor emit the answer's HTML as markup instead of encoding
        // it as text.
        builder.AddContent(4, (MarkupString)Model.Answer.Value);
        builder.CloseElement();
    }
}
