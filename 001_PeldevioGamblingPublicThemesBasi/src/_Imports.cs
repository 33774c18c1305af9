using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Peldevio.Gambling.Public.Themes.Basic
{
    /// <inheritdoc />
    public class _Imports : ComponentBase
    {
        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }
    }
}
