/*
 * Draws an icon on top of a faint filled circle with Font Awesome stack classes: the circle sits
 * behind at double size, and the given icon sits in front at normal size in the primary colour.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Peldevio.Gambling.Icons;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public class CircleIcon: ComponentBase
{
    [Parameter]
    public string Icon { get; set; } = null!;

    [Parameter]
    public GamingIconSize Size { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "span");
        // Large maps to fa-2x. Any other size becomes fa- followed by the enum name in lowercase.
        __builder.AddAttribute(1, "class", "fa-stack fa-" + (Size == GamingIconSize.Large ? "2x" : Size.ToString().ToLowerInvariant()));
        __builder.AddMarkupContent(2, "<i class=\"fas fa-circle fa-stack-2x text-primary/20\"></i>\r\n    ");
        __builder.OpenElement(3, "i");

        __builder.AddAttribute(4, "class", Icon + " fa-stack-1x text-primary");

        __builder.CloseElement();
        __builder.CloseElement();
    }
}
