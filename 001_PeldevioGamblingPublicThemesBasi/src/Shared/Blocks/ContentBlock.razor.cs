/*
 * Renders the content item a content block points to, choosing its component by the item's TypeId
 * and passing the item itself, not the block, as Model.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;
using Tjt.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

public sealed class ContentBlock : ComponentBase
{
    [Inject]
    public IComponentMapper ComponentMapper { get; set; }

    [Parameter]
    public ContentBlockDto Model { get; set; } = default!;

    private Type? Component { get; set; }

    protected override void OnInitialized()
    {
        Component = ComponentMapper.GetImplementation(Model.Body.Content.TypeId);
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // No component is mapped for that TypeId, so the block renders nothing.
        if (Component == null)
        {
            return;
        }

        builder.OpenComponent<DynamicComponent>(0);
        builder.AddAttribute(1, "Type", Component);
        builder.AddAttribute(2, "Parameters", new Dictionary<string, object> { ["Model"] = Model.Body.Content });
        builder.CloseComponent();
    }
}
