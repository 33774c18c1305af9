/*
 * Outputs only the promotion's description body as raw HTML markup, with no wrapping element, so
 * the surrounding layout comes from the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Content;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks.Custom;

public class PromotionContentTypeBlock : ComponentBase
{
    [Parameter]
    public PromotionContentTypeDto Model {get; set;}

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, (MarkupString)Model.Description.Body.Value);
    }
}
