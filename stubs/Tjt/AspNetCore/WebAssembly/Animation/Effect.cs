// Stand-in for the in-house framework (Tjt): attention effects played by the Animation component (animate.css names).
namespace Tjt.AspNetCore.WebAssembly.Animation;

/// <summary>An animate.css attention effect; the CSS class is <c>animate__</c> plus the camel-cased name.</summary>
public enum Effect
{
    RubberBand,
}
