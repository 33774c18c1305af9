/*
 * Renders a CMS banner block as a responsive picture, or as a captioned card when the media has a
 * description. OnInitialized builds the main image URL once, and BuildRenderTree reuses it for the
 * fallback Image. Two source elements request 440 and 800 pixel versions through GetSourceUrl, so
 * the browser can load a smaller file on narrow viewports. When the block body has no value,
 * nothing is rendered.
 */
using Flurl;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks.Custom;

public sealed class BannerBlock : ComponentBase
{
    [Inject]
    private UrlHelper UrlHelper { get; set; } = null!;
    
    [Inject]
    public MediaHelper MediaHelper { get; set; } = null!;

    [Parameter]
    public BannerBlockDto Model { get; set; } = null!;

    private string Url { get; set; } = null!;

    protected override void OnInitialized()
    {
        // The URL is set once here and used by both layout branches on every render; 1110 is the
        // width passed for the largest, fallback image.
        Url = UrlHelper.ToImageUrl(MediaHelper.ResizeImage(Model, 1110));

        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The early return skips even the outer wrapper div, so an empty body leaves no markup at
        // all.
        if (!Model.Body.HasValue)
        {
            return;
        }

        var media = Model.Body.Media;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "relative order-1 xl:order-none");

        // The description only chooses the layout: with text, the picture sits in a shadowed card
        // with a caption strip below it.
        if (!string.IsNullOrWhiteSpace(media.Description))
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "flex flex-col shadow");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "relative");

            builder.OpenElement(6, "picture");

            // The browser uses the first source whose media query matches: a 400px viewport gets
            // the 440 version, a 600px one the 800 version, and wider ones fall back to the Image
            // Src.
            builder.OpenElement(7, "source");
            builder.AddAttribute(8, "srcset", GetSourceUrl(media.PublicUrl, 440));
            builder.AddAttribute(9, "media", "(max-width: 440px)");
            builder.CloseElement();

            builder.OpenElement(11, "source");
            builder.AddAttribute(12, "srcset", GetSourceUrl(media.PublicUrl, 800));
            builder.AddAttribute(13, "media", "(max-width: 800px)");
            builder.CloseElement();

            builder.OpenComponent<Image>(15);
            builder.AddAttribute(16, "Class", "min-h-[140px] w-full lg:w-auto xl:w-full rounded-t-sm");
            builder.AddAttribute(17, "Src", Url);
            builder.AddAttribute(18, "Fluid", true);
            builder.AddAttribute(19, "Lazy", true);
            builder.AddAttribute(20, "Title", media.Title);
            builder.AddAttribute(21, "Alt", media.AltText);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "bg-white text-black p-2");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "uppercase typography-caption");
            builder.AddContent(27, media.Description);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            // These sequence numbers do not overlap the captioned branch's numbers, so the render
            // diff keeps the two layouts apart.
            builder.OpenElement(28, "picture");

            builder.OpenElement(29, "source");
            builder.AddAttribute(30, "srcset", GetSourceUrl(media.PublicUrl, 440));
            builder.AddAttribute(31, "media", "(max-width: 440px)");
            builder.CloseElement();

            builder.OpenElement(33, "source");
            builder.AddAttribute(34, "srcset", GetSourceUrl(media.PublicUrl, 800));
            builder.AddAttribute(35, "media", "(max-width: 800px)");
            builder.CloseElement();

            builder.OpenComponent<Image>(37);
            builder.AddAttribute(38, "Class", "min-h-[140px] w-full lg:w-auto xl:w-full");
            builder.AddAttribute(39, "Src", Url);
            builder.AddAttribute(40, "Fluid", true);
            builder.AddAttribute(41, "Lazy", true);
            builder.AddAttribute(42, "Title", media.Title);
            builder.AddAttribute(43, "Alt", media.AltText);
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private string GetSourceUrl(string publicUrl, int width)
    {
        // The width is an int and never null, so NullValueHandling.Remove never drops it; width
        // 440 always adds width=440 to the query.
        return UrlHelper.ToImageUrl(publicUrl)
            .SetQueryParams(new { width }, NullValueHandling.Remove)
            .ToString();
    }
}
