/*
 * Renders any CMS block through DynamicComponent, choosing the component by the DTO's class name
 * and passing the block as Model; unmatched types render nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;
using Tjt.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

public sealed class BlockWrapper : ComponentBase
{
    [Inject]
    public IComponentMapper ComponentMapper { get; set; }

    [Parameter]
    public BlockDto Model { get; set; } = default!;

    private Type? Component { get; set; }

    protected override void OnInitialized()
    {
        // The key is the class name with each "Dto" removed, e.g. AudioBlockDto gives AudioBlock;
        // it is resolved once, so a later Model of another type keeps this component.
        Component = ComponentMapper.GetImplementation(Model.GetType().Name.Replace("Dto", ""));
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Component == null)
        {
            return;
        }

        builder.OpenComponent<DynamicComponent>(0);
        builder.AddAttribute(1, "Type", Component);
        builder.AddAttribute(2, "Parameters", new Dictionary<string, object> { ["Model"] = Model });
        builder.CloseComponent();
    }
}
