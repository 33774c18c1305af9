/*
 * Shows an error screen for the numeric code in the route. Code 404 gets a static not-found banner
 * with a link back to the root path. Every other code gets an animated warning icon above a
 * localized server-error heading. The markup is chosen from Code alone, with no other state read.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using static Tjt.AspNetCore.WebAssembly.Animation.Effect;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages
{
    /// <summary>
    /// The int constraint means only integer segments reach this page; a path such as /error/abc
    /// does not match this route.
    /// </summary>
    [Route("/error/{code:int}")]
    public class ErrorPage : BasePage
    {
        [Parameter] 
        public int Code { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "error-page p-2 flex flex-col items-center mt-4 lg:px-6 lg:mt-36");
            // Only exactly 404 takes the not-found branch; codes such as 403 or 500 all fall
            // through to the generic server-error view.
            if (Code == 404)
            {
                builder.AddMarkupContent(2, "<h1 class=\"text-9xl font-extrabold text-white tracking-widest\">404</h1>\r\n        ");
                builder.AddMarkupContent(3, "<div class=\"bg-primary px-2 text-sm rounded rotate-12 absolute\">\r\n            Page Not Found\r\n        </div>\r\n        ");
                builder.AddMarkupContent(4, "<div class=\"mt-5\"><a href=\"/\" class=\"relative inline-block text-sm font-medium text-primary group active:text-orange-500 focus:outline-none focus:ring\"><span class=\"absolute inset-0 transition-transform translate-x-0.5 translate-y-0.5 bg-primary group-hover:translate-y-0 group-hover:translate-x-0\"></span>\r\n\r\n                <span class=\"relative block px-8 py-3 bg-[#1A2238] border border-current\"><span>Go Home</span></span></a></div>");
            }
            else
            {
                // The icon is passed as ChildContent so the Animation component applies the
                // rubber-band effect to it, run over one second.
                builder.OpenComponent<Animation>(5);
                builder.AddAttribute(6, "Effect", RubberBand);
                builder.AddAttribute(7, "Speed", TimeSpan.FromMilliseconds(1000));
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<Icon>(9);
                    content.AddAttribute(10, "Path", "fas fa-exclamation-circle");
                    content.AddAttribute(11, "Style", "font-size: 12em");
                    content.AddAttribute(12, "Size", "large");
                    content.AddAttribute(13, "Color", "warning");
                    content.CloseComponent();
                }));
                builder.CloseComponent();
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "flex flex-col gap-y-4 text-center my-8 leading-7");
                builder.OpenElement(16, "h1");
                builder.AddAttribute(17, "class", "text-3xl lg:text-5xl");
                // The heading text comes from the localizer under the InternalServerError key, so
                // it follows the current culture, unlike the fixed English text in the 404 branch.
                builder.AddContent(18, L["InternalServerError"]);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
