/*
 * Chooses by media type whether a CMS media field renders through ImageField or VideoField, and
 * passes its size and style parameters along. Nothing renders when the field has no value or when
 * its media is of any other type.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Models;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Fields {
    public sealed class MediaField : ComponentBase {
        [Parameter]
        public MediaFieldDto Model { get; set; }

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

        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            // Model must be non-null here, because HasValue is read without a null check.
            if (Model.HasValue) {
                if (Model.Media.Type == MediaType.Image) {
                    builder.OpenComponent<ImageField>(0);
                    builder.AddAttribute(1, "Class", Class);
                    builder.AddAttribute(2, "Style", Style);
                    builder.AddAttribute(3, "Width", Width);
                    builder.AddAttribute(4, "Height", Height);
                    builder.AddAttribute(5, "ObjectPosition", ObjectPosition);
                    // Only Media is copied into the new DTO; no other value of the field is passed
                    // on.
                    builder.AddAttribute(6, "Model", new ImageFieldDto { Media = Model.Media });
                    builder.CloseComponent();
                } else if (Model.Media.Type == MediaType.Video) {
                    // Video gets the same size and style parameters as images but no
                    // ObjectPosition.
                    builder.OpenComponent<VideoField>(7);
                    builder.AddAttribute(8, "Class", Class);
                    builder.AddAttribute(9, "Style", Style);
                    builder.AddAttribute(10, "Width", Width);
                    builder.AddAttribute(11, "Height", Height);
                    builder.AddAttribute(12, "Model", new VideoFieldDto { Media = Model.Media });
                    builder.CloseComponent();
                }
            }
        }
    }
}
