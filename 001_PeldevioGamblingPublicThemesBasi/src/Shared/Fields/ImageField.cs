/*
 * Renders a CMS image field as a responsive picture element, or a placeholder image when the field
 * has no value. OnParametersSet chooses breakpoint widths from Width and builds the main image
 * URL, and BuildRenderTree reads those fields, so it relies on parameters being set first. Every
 * URL passes through the injected UrlHelper.
 */
using Flurl;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Fields {
    public sealed class ImageField : ComponentBase {
        [Inject]
        private UrlHelper UrlHelper { get; set; }

        [Parameter]
        public ImageFieldDto Model { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Style { get; set; }

        [Parameter]
        public int? Width { get; set; }

        [Parameter]
        public int? Height { get; set; }

        [Parameter]
        public ObjectPosition ObjectPosition { get; set; } = ObjectPosition.Center;

        private string Url { get; set; }

        private int SmallWidth = 600;
        private int MediumWidth = 800;

        protected override void OnParametersSet() {
            if (Model?.HasValue ?? false) {
                // A non-null Width under 800 picks the narrower pair. For example, Width 300 gives
                // MediumWidth 440, so the source for screens up to 800px asks for w=440. A null
                // Width, or one of 800 or more, restores 600/800, so values from earlier
                // parameters do not linger.
                if (Width < 800 && Width != null) {
                    SmallWidth = 240;
                    MediumWidth = 440;
                } else {
                    SmallWidth = 600;
                    MediumWidth = 800;
                }
                // NullValueHandling.Remove drops null parameters, so Width 300 with no Height
                // gives only w=300.
                Url = UrlHelper.ToImageUrl(Model.Media.PublicUrl.SetQueryParams(new { w = Width, h = Height }, NullValueHandling.Remove));
            }

            base.OnParametersSet();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            if (Model?.HasValue ?? false) {
                // The browser uses the first source whose media query matches, so the 440px source
                // must come before the 800px one. Wider screens fall through to the Image with
                // Url.
                builder.OpenElement(0, "picture");
                builder.AddAttribute(1, "class", Class);

                builder.OpenElement(2, "source");
                builder.AddAttribute(3, "srcset", UrlHelper.ToImageUrl(string.IsNullOrEmpty(Model.MediaMobile?.PublicUrl) ? Model.Media.PublicUrl : Model.MediaMobile.PublicUrl));
                builder.AddAttribute(4, "media", "(max-width: 440px)");
                builder.CloseElement();

                builder.OpenElement(5, "source");
                builder.AddAttribute(6, "srcset", UrlHelper.ToImageUrl(Model.Media.PublicUrl).SetQueryParams(new { w = MediumWidth }).ToString());
                builder.AddAttribute(7, "media", "(max-width: 800px)");
                builder.CloseElement();

                builder.OpenComponent<Image>(8);
                builder.AddAttribute(9, "Lazy", true);
                builder.AddAttribute(10, "Class", Class ?? "");
                builder.AddAttribute(11, "Style", Style);
                builder.AddAttribute(12, "Src", Url);
                builder.AddAttribute(13, "ObjectFit", ObjectFit.Cover);
                builder.AddAttribute(14, "ObjectPosition", ObjectPosition);
                builder.AddAttribute(15, "Title", Model.Media.Title);
                builder.AddAttribute(16, "Alt", Model.Media.AltText);
                builder.CloseComponent();

                builder.CloseElement();
            } else {
                // The placeholder branch has its own sequence numbers, 17 to 22, and sets no Lazy,
                // Title or Alt.
                builder.OpenComponent<Image>(17);
                builder.AddAttribute(18, "Class", Class ?? "");
                builder.AddAttribute(19, "Style", Style);
                builder.AddAttribute(20, "Src", "shared/img/no-image.svg");
                builder.AddAttribute(21, "ObjectFit", ObjectFit.Cover);
                builder.AddAttribute(22, "ObjectPosition", ObjectPosition);
                builder.CloseComponent();
            }
        }
    }
}
