/*
 * Not-found page. During initialization it loads error content stored under the key
 * PageNotFoundContent, falls back to localized default text when none is usable, and records a
 * page title and the current path in the app store. Rendering shows a 404 heading and badge, then
 * the content's title and HTML body. When a ChildContent fragment is passed in, it shows that
 * fragment and a Home link instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Content;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;

public class PageNotFound : BaseErrorPage
{
    protected override async Task OnInitializedAsync()
    {
        // This default survives only if loading throws. A successful load replaces it with the
        // loaded Title, which becomes null when the loader returns null.
        string? title = "Page not found";
        try
        {
            ErrorContentDto error = await PageLoader.LoadContentAsync<ErrorContentDto>("PageNotFoundContent");
            title = error?.Title;
            
            // Content is taken only from an item whose Id is not Guid.Empty. Otherwise Content
            // stays null, and the fallback below fills it.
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
            Content = new SimpleContentRegionDto
            {
                Title = new StringFieldDto { Value = L["Something's gone wrong here..."] },
                Content = new HtmlFieldDto { Value = L["The page you're looking for may have been moved, or doesn't exist."] },
            };
        }

        // Runs whether or not loading succeeded, so the store always receives the current path as
        // the page slug.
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
        // When ChildContent is set, the base class also skips the background and colour styles, so
        // the caller's fragment renders without them.
        if (ChildContent is null)
        {
            if (Content is not null)
            {
                __builder.OpenElement(5, "div");
                __builder.AddAttribute(6, "class", "relative flex justify-center");
                __builder.AddMarkupContent(7, "<h1 class=\"text-9xl font-extrabold tracking-widest\">404</h1>\r\n                    ");
                __builder.OpenElement(8, "div");
                __builder.AddAttribute(9, "class", "bg-primary text-primary-text px-2 text-sm rounded rotate-12 absolute");
                __builder.AddContent(10, L["PageNotFound"].Value);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.OpenElement(11, "article");
                __builder.AddAttribute(12, "class", "grid gap-6 place-content-center text-center");
                // A blank title or body is left out instead of producing an empty element. The
                // body is passed through Html before being added.
                if (!string.IsNullOrWhiteSpace(Content.Title!.Value))
                {
                    __builder.OpenElement(13, "h1");
                    __builder.AddAttribute(14, "class", "p-8 uppercase");
                    __builder.AddContent(15, Content.Title.Value);
                    __builder.CloseElement();
                }
                if (!string.IsNullOrWhiteSpace(Content.Content!.Value))
                {
                    __builder.OpenElement(16, "div");
                    __builder.AddAttribute(17, "class", "text-center text-xl");
                    __builder.AddContent(18, Html(Content.Content.Value));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
        }
        else
        {
            __builder.AddContent(19, ChildContent);
            __builder.AddMarkupContent(20, "<a class=\"btn-action mt-8\" href>Home</a>");
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
