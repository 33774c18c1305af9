/*
 * Code-behind for a video block. It holds the parent-supplied video model and an injected
 * UrlHelper.
 */
using JetBrains.Annotations;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

[PublicAPI]
public sealed partial class VideoBlock : ComponentBase
{
    /// <summary>
    /// Filled by dependency injection after construction, so it is unset inside a constructor.
    /// </summary>
    [Inject] private UrlHelper UrlHelper { get; set; }

    [Parameter] public VideoBlockDto Model { get; set; }
}
