/*
 * Lays out a column block's items as a responsive grid, rendering each one through
 * DynamicComponent by its Type string. Every child is wrapped in a cascading value named
 * ColumnBlock that holds this component, so blocks like HtmlBlock know they sit in a column.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;
using Tjt.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

public sealed class ColumnBlock : ComponentBase
{
    [Inject]
    public IComponentMapper ComponentMapper { get; set; }

    [Parameter]
    public ColumnBlockDto Model { get; set; } = default!;

    private Type? GetComponent(string name)
    {
        return ComponentMapper.GetImplementation(name);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // One HTML or text item is enough to give the whole grid the surface background and
        // shadow, e.g. an image plus HTML gets them, two images do not.
        var hasText = Model.Items.Any(item => item is HtmlBlockDto || item is TextBlockDto);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "grid xl:grid-flow-col xl:auto-cols-fr gap-4 " + (hasText ? "bg-surface text-surface-text shadow" : ""));

        foreach (var item in Model.Items)
        {
            var component = GetComponent(item.Type);
            if (component == null)
            {
                continue;
            }

            builder.OpenComponent<CascadingValue<ColumnBlock>>(2);
            builder.AddAttribute(3, "Value", this);
            builder.AddAttribute(4, "Name", "ColumnBlock");
            builder.AddAttribute(5, "IsFixed", true);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<DynamicComponent>(7);
                childBuilder.AddAttribute(8, "Type", component);
                childBuilder.AddAttribute(9, "Parameters", new Dictionary<string, object> { ["Model"] = item });
                // Keying by Id keeps each child's component instance when items are reordered.
                childBuilder.SetKey(item.Id);
                childBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
}
