/*
 * Unauthorized page. It loads error content stored under the key UnauthorizedContent, falls back
 * to fixed text asking the user to log in, and stores a page title and the current path in the app
 * store. The render tree places the title and the HTML body, each only when non-blank, inside an
 * article styled by the base class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Content;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;

public class Unauthorized : BaseErrorPage
{
    protected override async Task OnInitializedAsync()
    {
        // Kept only if loading throws. After a successful load, the title becomes the loaded
        // Title, or null when the loader returns null.
        string? title = "Unauthorized";
        try
        {
            ErrorContentDto error = await PageLoader.LoadContentAsync<ErrorContentDto>("UnauthorizedContent");
            title = error?.Title;
            
            // An item whose Id is Guid.Empty is not used, which leaves Content null for the
            // fallback below.
            if(error is not null && error.Id != Guid.Empty)
            {
                Content = error.Content!;
            }
        }
        catch (Exception e)
        {
            Logger.LogingException(e);
        }

        if (Content is null)
        {
            // Unlike PageNotFound, these fallback strings are not passed through the localizer.
            Content = new SimpleContentRegionDto
            {
                Title = new StringFieldDto { Value = "ACCESS DENIED" },
                Content = new HtmlFieldDto { Value = "<p>You must be logged in to your account to view this page.</p>" },
            };
        }

        AppStore.SetPage<PageInfoDto>(new()
        {
            Title = title,
            Slug = Navigation.CurrentUrl.Path
        });

        await base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "py-40 error-page bg-no-repeat grid place-content-center bg-cover overflow-hidden relative " + ClassNames);
        __builder.AddAttribute(2, "style", StyleNames);
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "container w-full lg:max-w-2xl h-half flex justify-center items-center flex-col");
        __builder.OpenElement(5, "article");
        __builder.AddAttribute(6, "class", "grid gap-6");
        if (Content is not null)
        {
            if (!string.IsNullOrWhiteSpace(Content.Title!.Value))
            {
                __builder.OpenElement(7, "h1");
                __builder.AddAttribute(8, "class", "font-heading text-5.5xl leading-5.5xl md:text-8xl md:leading-8xl drop-shadow");
                __builder.AddContent(9, Content.Title.Value);
                __builder.CloseElement();
            }
            if (!string.IsNullOrWhiteSpace(Content.Content!.Value))
            {
                // The body goes through Html and, like the title, sits inside an h1 element.
                __builder.OpenElement(10, "h1");
                __builder.AddContent(11, Html(Content.Content.Value));
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
