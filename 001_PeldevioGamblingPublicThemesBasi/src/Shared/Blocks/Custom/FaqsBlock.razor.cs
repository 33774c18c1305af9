/*
 * Renders a titled list of FAQs as expansion panels, with the question as each panel header and
 * the answer as raw HTML in the panel body. The FAQ entries are extracted from the model once at
 * initialisation, and rendering works only from that list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks.Custom;

public sealed class FaqsBlock : ComponentBase
{
    List<FaqBlockDto> Items { get; set; } = new();

    [Parameter]
    public FaqsBlockDto Model { get; set; }
    
    protected override void OnInitialized()
    {
        // Keeps only FaqBlockDto entries, so any other item types in the model are silently
        // dropped. OnInitialized runs once per component instance, so a later Model change does
        // not refresh this list.
        Items = Model.Items.OfType<FaqBlockDto>().ToList();
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h5");
        builder.AddAttribute(1, "class", "bg-grey text-grey-text text-base p-6 mt-3 mb-6 panel-title border-grey-dark");
        // A missing title renders as an empty heading, because the h5 element is emitted
        // regardless.
        builder.AddContent(2, Model.Title?.Value);
        builder.CloseElement();
        builder.AddMarkupContent(3, "\r\n\r\n");
        builder.OpenComponent<ExpansionPanels>(4);
        builder.AddAttribute(5, "DisableBorders", true);
        builder.AddAttribute(6, "DisableGutters", true);
        builder.AddAttribute(7, "MultiExpansion", true);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(panelsBuilder =>
        {
            foreach (var item in Items)
            {
                panelsBuilder.OpenComponent<ExpansionPanel>(9);
                panelsBuilder.AddAttribute(10, "HeaderClass", "!p-0");
                panelsBuilder.AddAttribute(11, "Style", "background: transparent; margin: 5px 0");
                panelsBuilder.AddAttribute(12, "TitleContent", (RenderFragment<bool>)(_ => titleBuilder =>
                {
                    titleBuilder.OpenElement(13, "span");
                    titleBuilder.AddAttribute(14, "class", "block text-left typography-overline");
                    titleBuilder.AddContent(15, item.Question.Value);
                    titleBuilder.CloseElement();
                }));
                panelsBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(answerBuilder =>
                {
                    answerBuilder.AddContent(17, (MarkupString)item.Answer.Value);
                }));
                // Keys each panel by the DTO object itself, so panel state follows the same item
                // across re-renders.
                panelsBuilder.SetKey(item);
                panelsBuilder.CloseComponent();
                // A divider follows every panel, including the last one.
                panelsBuilder.AddMarkupContent(18, "\r\n        <hr class=\"my-2\">");
            }
        }));
        builder.CloseComponent();
    }
}
