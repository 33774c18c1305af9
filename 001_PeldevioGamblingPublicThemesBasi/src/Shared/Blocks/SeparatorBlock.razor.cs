/*
 * Code-behind for a separator block; it only holds the model set by its parent.
 */
using JetBrains.Annotations;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Blocks;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

[PublicAPI]
public sealed partial class SeparatorBlock : ComponentBase
{
    [Parameter] public SeparatorBlockDto Model { get; set; }
}
