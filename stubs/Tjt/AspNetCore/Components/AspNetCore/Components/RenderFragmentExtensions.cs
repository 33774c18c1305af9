// Stand-in for the in-house framework (Tjt): markup text as a render fragment.
using Microsoft.AspNetCore.Components;

namespace Tjt.AspNetCore.Components.AspNetCore.Components;

/// <summary>Turns HTML text into a fragment that renders it as markup.</summary>
public static class RenderFragmentExtensions
{
    public static RenderFragment ToRenderFragment(this string html) => builder => builder.AddMarkupContent(0, html);
}
