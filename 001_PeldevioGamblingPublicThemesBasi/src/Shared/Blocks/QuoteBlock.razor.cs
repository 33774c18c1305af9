/*
 * Code-behind for a quote block; it only holds its parent-supplied model.
 */
using JetBrains.Annotations;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Blocks;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

[PublicAPI]
public sealed partial class QuoteBlock : ComponentBase
{
    [Parameter] public QuoteBlockDto Model { get; set; }
}
