/*
 * Blog post page routed by slug that loads the post under a page slug, which defaults to "blog". A
 * missing post or one with a default Id becomes a NotFoundException. Otherwise it loads an archive
 * filtered by the post's category and route.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Posts;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.ExceptionHandling;
using System.Collections.Generic;
using Peldevio.Gambling.Cms.Models;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Blog
{
	[Route("/blog/post/{slug}")]
	public sealed partial class StandardPost : ContentPost<StandardPostDto>
	{
		private string _pageSlug = "blog";

		public override string PageSlug
		{
			get => _pageSlug;
			// Assigning null restores "blog", so the loader never receives a null page slug.
			set => _pageSlug = value ?? "blog";
		}

		private PostArchiveDto<PostInfoDto> Archive { get; set; }

		protected override async Task LoadPostAsync()
		{
			Page = await PageLoader.LoadPostAsync<StandardPostDto>(PageSlug, Slug, TokenSource.Token);
			// A returned DTO with a default Id counts as not found, just like null.
			if (Page == null || Page.Id == default)
			{
				Logger.LogWarning($"Page not found: {PageSlug}/{Slug}");
				throw new NotFoundException();
			}

			// A post without a category sends a null category value in the filter.
			var response = await PageLoader.LoadArchiveAsync<BlogPageDto>(PageSlug,
				new Dictionary<string, string> { { "category", Page.Category?.Slug }, { "route", Page.Route } },
				TokenSource.Token);
			// A null response leaves Archive null, so the page still renders without archive data.
			Archive = response?.Archive;
		}
	}
}
