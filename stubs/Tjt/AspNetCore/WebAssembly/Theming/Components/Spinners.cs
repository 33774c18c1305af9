// Stand-in for the in-house framework (Tjt): the loading spinners (drawn by tjt-ui.css).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>A CSS spinner of the given colour (palette name or CSS colour) and size, centred when <see cref="Center"/>.</summary>
public abstract class Spinner : ComponentBase
{
    [Parameter] public string? Color { get; set; }

    [Parameter] public string Size { get; set; } = "40px";

    [Parameter] public bool Center { get; set; }

    private protected abstract string Kind { get; }

    private protected virtual int Dots => 0;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"tjt-spinner tjt-{Kind}");
        builder.AddAttribute(2, "role", "progressbar");
        builder.AddAttribute(3, "style", $"--tjt-spinner-color:{ThemeColors.Css(Color) ?? "currentColor"};width:{Size};height:{Size};{(Center ? "margin:auto" : "")}");
        for (var i = 0; i < Dots; i++)
        {
            builder.OpenElement(4, "div");
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}

/// <summary>A spinning ring.</summary>
public class CircleFade : Spinner
{
    private protected override string Kind => "circle-fade";
}

/// <summary>Three bouncing dots.</summary>
public class Flow : Spinner
{
    private protected override string Kind => "flow";

    private protected override int Dots => 3;
}

/// <summary>A folding square.</summary>
public class Fold : Spinner
{
    private protected override string Kind => "fold";
}
