/*
 * Blazor page for the blog listing and single posts that asks the page loader for the blog slug,
 * passing the post route, category, tag and page number. A missing page or one with an empty id is
 * logged and turned into a not-found exception. For a single post, two breadcrumbs are added to
 * the shared layout. Pagination buttons rewrite the pagenum query value, which comes back in
 * through the Pagenum query parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Blog;

[Route("/blog/{postRoute?}")]
public sealed partial class BlogPage : ContentPage<BlogPageDto>
{
    private string _slug = "blog";

    public override string Slug
    {
        get => _slug;
        // Assigning null falls back to "blog", so Slug is never null.
        set => _slug = value ?? "blog";
    }

    [Inject] private PageLayout PageLayout { get; set; } = null!;

    [SupplyParameterFromQuery] [Parameter] public string? Category { get; set; } = null!;

    [SupplyParameterFromQuery(Name = "tag")]
    [Parameter]
    public string? PageTag { get; set; } = null!;

    [SupplyParameterFromQuery] [Parameter] public int? Pagenum { get; set; } = null!;

    [Parameter] public string? PostRoute { get; set; } = null!;

    /// <summary>
    /// Null values add nothing, so a bare listing's permalink is just the slug.
    /// </summary>
    protected override string Permalink => Slug + Category + PageTag + Pagenum + PostRoute;

    protected override async Task LoadPageAsync()
    {
        Page = await PageLoader.LoadPageAsync<BlogPageDto>(Slug,
            new Dictionary<string, string?>
            {
                { "route", PostRoute },
                { "category", Category },
                { "tag", PageTag },
                { "pagenum", Pagenum?.ToString() }
            },
            TokenSource.Token);

        // An empty Guid id counts as not found, just like a null result.
        if (Page is null || Page.Id == Guid.Empty)
        {
            Logger.LogWarning($"Page not found: {Slug}");
            throw new NotFoundException();
        }

        // The first breadcrumb links back to the blog page by navigation title or title, and the
        // second shows the post route.
        if (!string.IsNullOrEmpty(PostRoute))
        {
            PageLayout.BreadcrumbItems.Add(new BreadcrumbItem((Page.NavigationTitle ?? Page.Title)!,
                Page.Permalink, null));
            PageLayout.BreadcrumbItems.Add(new BreadcrumbItem(PostRoute));
        }
    }

    private void PageTo(PageNum page)
    {
        var pageValue = 1;

        switch (page)
        {
            case PageNum.First:
                pageValue = 1;
                break;
            case PageNum.Last:
                // Clamped to at least 1, so an archive with zero pages still yields page 1.
                pageValue = Math.Max(1, Page!.Archive!.TotalPages);
                break;
            case PageNum.Next:
                // Capped at the total, for example page 3 of 3 stays at 3.
                pageValue = Math.Min(Page!.Archive!.TotalPages, Page.Archive.CurrentPage + 1);
                break;
            case PageNum.Previous:
                // Page 1 gives Max(1, 0), so it stays at 1.
                pageValue = Math.Max(1, Page!.Archive!.CurrentPage - 1);
                break;
        }

        var newUrl = Navigation.CurrentUrl
            .SetQueryParam("pagenum", pageValue);

        Navigation.NavigateTo(newUrl);
    }

    private enum PageNum
    {
        First,
        Previous,
        Next,
        Last
    }
}
