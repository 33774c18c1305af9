/*
 * Builds the internal error page. It turns any exception into a message and details, loads the CMS
 * error content, and falls back to built-in text when none is usable. It then records the page
 * title and current path in AppStore. Rendering shows either that content with the error, or the
 * supplied ChildContent with a Home link.
 */
using global::Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Content;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;

public class Unhandled : BaseErrorPage
{
    private string? Message { get; set; }
    private string? Details { get; set; }
    private bool ShowException { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var title = "Internal error";
        // Converted before the content loads, so a failed load still shows the error.
        if (Exception != null)
        {
            (Message, Details) = ExceptionToErrorInfoConverter.Convert(Exception);
        }

        try
        {
            // The title stays "Internal error" only when the load throws; a null result sets the
            // title to null.
            var content = await PageLoader.LoadContentAsync<ErrorContentDto>("InternalErrorContent");
            title = content?.Title;

            // Content with a default Id counts as missing and leaves Content unset for the
            // fallback below.
            if (content != null && content.Id != default)
            {
                Content = content.Content;
            }
        }
        catch (Exception ex)
        {
            // Load failures are logged and swallowed so the error page still renders.
            Logger.LogingException(ex);
        }

        // Covers a thrown, null or default-Id load with fixed heading and message text.
        if (Content == null)
        {
            Content = new SimpleContentRegionDto
            {
                Title = new() { Value = "SOMETHING'S GONE WRONG HERE..." },
                Content = new() { Value = $"<p>Internal error! Please try again later.</p>"
                }
            };
        }

        AppStore.SetPage(new PageInfoDto()
        {
            Title = title,
            Slug = Navigation.CurrentUrl.Path
        });
        // Base initialization runs last, after Content and the page info are set.
        await base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "py-40 error-page bg-no-repeat grid place-content-center bg-cover overflow-hidden relative " + ClassNames);
        builder.AddAttribute(2, "style", StyleNames);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "container w-full lg:max-w-2xl h-half flex justify-center items-center flex-col");

        // Supplied child content replaces the CMS content and the exception output entirely.
        if (ChildContent == null)
        {
            if (Content != null)
            {
                builder.OpenElement(5, "article");
                builder.AddAttribute(6, "class", "grid gap-6");

                if (!string.IsNullOrWhiteSpace(Content.Title?.Value))
                {
                    builder.OpenElement(7, "h1");
                    builder.AddAttribute(8, "class", "font-heading text-5.5xl leading-5.5xl md:text-8xl md:leading-8xl drop-shadow");
                    builder.AddContent(9, Content.Title?.Value);
                    builder.CloseElement();
                }

                if (!string.IsNullOrWhiteSpace(Content.Content?.Value))
                {
                    builder.OpenElement(10, "h1");
                    // Body markup goes through BaseDomComponent.Html, while the title above is
                    // added as plain text.
                    builder.AddContent(11, BaseDomComponent.Html(Content.Content.Value));
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            if (Exception != null)
            {
                // ShowException switches from the converted message and details to the full
                // exception text, stack trace included, in a scrollable preformatted block.
                if (ShowException)
                {
                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "whitespace-pre overflow-auto text-left");
                    builder.AddContent(14, Exception?.ToString());
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(15, "p");
                    builder.AddContent(16, Message);
                    builder.CloseElement();
                    builder.AddMarkupContent(17, "\r\n                    ");
                    builder.OpenElement(18, "p");
                    builder.AddContent(19, Details);
                    builder.CloseElement();
                }
            }
        }
        else
        {
            builder.AddContent(20, ChildContent);
            builder.AddMarkupContent(21, "<a class=\"btn-action mt-8\" href>Home</a>");
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}
