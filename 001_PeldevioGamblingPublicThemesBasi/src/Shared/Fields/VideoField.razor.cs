/*
 * Renders a video field as an HTML video element with controls, resolving the media's public URL
 * through UrlHelper whenever parameters change. When the model has no value, nothing is rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Fields;

public sealed class VideoField : ComponentBase
{
    [Inject] private UrlHelper UrlHelper { get; set; } = default!;

    [Parameter] public VideoFieldDto? Model { get; set; }
    [Parameter] public string? Class { get; set; }
    [Parameter] public string? Style { get; set; }
    [Parameter] public int? Width { get; set; }
    [Parameter] public int? Height { get; set; }
    
    private string Url { get; set; } = default!;
    
    protected override void OnParametersSet()
    {
        // Url is refreshed only when the model has a value. Otherwise it keeps any earlier value,
        // which BuildRenderTree ignores because it renders nothing in that case.
        if (Model!.HasValue)
        {
            Url = UrlHelper.ToImageUrl(Model.Media!.PublicUrl);
        }
        
        base.OnParametersSet();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Model!.HasValue)
        {
            // Url is set from each new Model in OnParametersSet.
            __builder.OpenElement(0, "video");
            __builder.AddAttribute(1, "class", Class + " min-w-full min-h-49 order-1 xl:order-none object-cover");
            __builder.AddAttribute(2, "width", Width);
            __builder.AddAttribute(3, "height", Height);
            __builder.AddAttribute(4, "style", Style);
            __builder.AddAttribute(5, "controls");
            __builder.OpenElement(6, "source");
            // The #t=0.5 suffix is a media fragment that asks the browser to start the video at
            // half a second, so the first frame shown comes from that point.
            __builder.AddAttribute(7, "src", Url + "#t=0.5");
            __builder.CloseElement();
            __builder.AddMarkupContent(8, "\r\n        Your browser does not support the video tag.\r\n    ");
            __builder.CloseElement();
        }
    }
}
