/*
 * Code-behind for a page block. It exposes the parent-supplied page model and an injected
 * UrlHelper to its markup, with no logic of its own.
 */
using JetBrains.Annotations;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Peldevio.Gambling.Public.Themes.Basic.Shared.Fields;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

[PublicAPI]
public sealed partial class PageBlock : ComponentBase
{
    /// <summary>
    /// Filled by dependency injection after construction, so it is unset inside a constructor.
    /// </summary>
    [Inject] private UrlHelper UrlHelper { get; set; }
    [Parameter] public PageBlockDto Model { get; set; }
}
