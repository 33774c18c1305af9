/*
 * Code-behind for a text block. Its only member is the parent-supplied text model; it has no state
 * or logic of its own.
 */
using JetBrains.Annotations;
using Flurl;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Fields;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

[PublicAPI]
public sealed partial class TextBlock : ComponentBase
{
    /// <summary>
    /// Assigned by the parent component, and a new value triggers a re-render of the block.
    /// </summary>
    [Parameter] public TextBlockDto Model { get; set; }
}
