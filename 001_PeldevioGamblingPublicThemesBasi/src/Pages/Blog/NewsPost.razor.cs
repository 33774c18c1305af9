/*
 * Blog news post page that loads a NewsPostDto by page slug and post slug, treats a missing result
 * as not found, then loads the archive filtered by the post's category and route.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Cms.Posts;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using System;
using System.Threading.Tasks;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Blog;

[Route("/blog/news/{slug}")]
public sealed partial class NewsPost : ContentPost<NewsPostDto>
{
    private string _pageSlug = "blog";

    #region Properties

    public override string PageSlug
    {
        get => _pageSlug;
        // Null falls back to "blog", so PageSlug is never null.
        set => _pageSlug = (value ?? "blog");
    }

    private PostArchiveDto<PostInfoDto>? Archive { get; set; }

    #endregion Properties

    protected override async Task LoadPostAsync()
    {
        Page = await PageLoader.LoadPostAsync<NewsPostDto>(PageSlug, Slug, TokenSource.Token);
        // An empty Guid id counts as missing, just like null.
        if (Page == null || Page.Id == Guid.Empty)
        {
            Logger.LogWarning($"Page not found: {PageSlug}/{Slug}");
            throw new NotFoundException();
        }

        var info = await PageLoader.LoadArchiveAsync<BlogPageDto>(PageSlug, new() 
        {
            ["category"] = Page.Category?.Slug,
            ["route"] = Page.Route
        }, TokenSource.Token);
        // Archive stays null when the lookup returns nothing.
        Archive = info?.Archive;
    }
}
