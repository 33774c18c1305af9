/*
 * Renders a CMS audio block as an HTML audio element with browser controls, whose single source
 * points at the media's public URL passed through UrlHelper.ToImageUrl.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

public sealed class AudioBlock : ComponentBase
{
    [Inject]
    public UrlHelper UrlHelper { get; set; }
    [Parameter]
    public AudioBlockDto Model { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Without a body there is no media URL, so nothing is rendered at all.
        if (!Model.Body.HasValue)
        {
            return;
        }

        builder.OpenElement(0, "audio");
        builder.AddAttribute(1, "width", "100%");
        builder.AddAttribute(2, "controls");
        builder.OpenElement(3, "source");
        builder.AddAttribute(4, "src", UrlHelper.ToImageUrl(Model.Body.Media.PublicUrl));
        builder.AddAttribute(5, "type");
        builder.CloseElement();
        // Fallback text that only browsers unable to play audio show.
        builder.AddMarkupContent(6, "\r\n        Your browser does not support the audio tag.\r\n    ");
        builder.CloseElement();
    }
}
