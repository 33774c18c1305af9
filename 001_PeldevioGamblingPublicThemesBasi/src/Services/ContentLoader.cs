/*
 * Loads CMS pages, posts and error content over HTTP, reading the Page-Content response header to
 * pick a registered DTO type to deserialize into. Page and post fetches are memoized through
 * StateService.GetOrAddValue. Error type ids 401 and 403 become AuthorizationException and 404
 * becomes NotFoundException. Store lookups happen only when running as WebAssembly: a page already
 * in AppStore is returned at once, while a background refetch replaces it in the store and only
 * logs failures.
 */
using System.Extensions;
using System.Net.Http;
using System.Runtime.InteropServices;
using Flurl;
using Flurl.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Peldevio.Gambling.Cms;
using Peldevio.Gambling.Cms.Content;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt;
using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Services;

public sealed class ContentLoader : IContentLoader
{
	public ContentLoader(IStateService stateService, INavigationState navigation, IHttpClientProxy http, IAppStore appStore, ILogger<ContentLoader> logger, IOptions<ContentTypeBuilderDto> options)
	{
		this.StateService = stateService;
		this.Navigation = navigation;
		this.Http = http;
		this.AppStore = appStore;
		this.Logger = logger;
		this.Options = options;
	}

	private IStateService StateService { get; }
	private INavigationState Navigation { get; }
	private IHttpClientProxy Http { get; }
	private IAppStore AppStore { get; }
	private ILogger<ContentLoader> Logger { get; }
	private IOptions<ContentTypeBuilderDto> Options { get; }

	/// <summary>
	/// Prefetches each slug not yet in the store and does nothing outside WebAssembly. It calls the
	/// private fetch directly, bypassing StateService and the error exceptions, so error pages are
	/// filtered by TypeId instead.
	/// </summary>
	public async Task LoadAndCachePagesAsync(string[] slugs, CancellationToken cancellationToken = default)
	{
		if (RuntimeInformation.ProcessArchitecture != Architecture.Wasm)
			return;
		
		foreach (var slug in slugs)
		{
			if (AppStore.GetPage<RoutedContentBaseDto>(slug) != null)
				continue;

			// An empty query keeps the current URL's query off each prefetch, and a page that the
			// server reports as an error is not cached.
			var page = await GetPageAsync(slug, cancellationToken, new Dictionary<string, string>());
			if (page?.TypeId is not ("401" or "403" or "404"))
				AppStore.CachePage(page);
		}
	}

	/// <summary>
	/// The slug is the current path without its leading slash, so "/about" becomes "about".
	/// </summary>
	public Task<TPageType> LoadPageAsync<TPageType>(CancellationToken cancellationToken = default) where TPageType : PageBaseDto, new()
		=> LoadPageAsync<TPageType>(Navigation.CurrentUrl.Path.TrimStart('/'), cancellationToken: cancellationToken);
	
	public async Task<PageType> LoadPageAsync<PageType>(string slug, Dictionary<string, string> query = null, CancellationToken cancellationToken = default) where PageType : PageBaseDto, new()
	{
		// The store keeps one page per slug, so a page asked for with a query (an archive page) is always loaded.
		if (RuntimeInformation.ProcessArchitecture == Architecture.Wasm && query == null)
		{
			var page = AppStore.GetPage<PageType>(slug);
			if (page != default)
			{
				// Fire-and-forget refresh: the cached copy is returned without waiting, and
				// SetPage later overwrites the store entry or logs the fault.
				GetPageAsync<PageType>(slug, query, cancellationToken).ContinueWith(SetPage<PageType>, cancellationToken).AndForget();
				Logger.LogInformation($"Page is loaded from cache: {slug}");
				return page;
			}
		}
		
		// Reached on a cache miss, when a query is given, or outside WebAssembly, and the fetched
		// page is stored in every one of these cases.
		var content = await GetPageAsync<PageType>(slug, query, cancellationToken);
		AppStore.SetPage(content);
		return content;
	}

	/// <summary>
	/// The cache key is the slug followed by the encoded query parameters with null values dropped.
	/// Neither this method nor SetArchive writes to the store.
	/// </summary>
	public async Task<TPageType> LoadArchiveAsync<TPageType>(string slug, Dictionary<string, string> query = null, CancellationToken cancellationToken = default)
		where TPageType : PageDto<TPageType>, new()
	{
		var fullSlug = slug + new Url("").SetQueryParams(query, NullValueHandling.Remove).Query;

		if (RuntimeInformation.ProcessArchitecture == Architecture.Wasm)
		{
			var page = AppStore.GetPage<TPageType>(fullSlug);
			if (page != default)
			{
				GetPageAsync<TPageType>(slug, query, cancellationToken).ContinueWith(SetArchive<TPageType>, cancellationToken).AndForget();
				Logger.LogInformation($"Page is loaded from cache: {fullSlug}");
				return page;
			}
		}

		return await GetPageAsync<TPageType>(slug, query, cancellationToken);
	}
	
	/// <summary>
	/// Memoized per slug through StateService, and the key does not include the query. A null
	/// result means the header named no registered type or the DTO was not a TPageType.
	/// </summary>
	public async Task<TPageType> GetPageAsync<TPageType>(string slug, Dictionary<string, string> query = null, CancellationToken cancellationToken = default) where TPageType : PageBaseDto, new()
	{
		var page = await StateService.GetOrAddValue(slug, async () => await GetPageAsync(slug, cancellationToken, query) as TPageType);
		if (page == null)
			return null;

		switch (page.TypeId)
		{
			case "401":
			case "403":
				throw new AuthorizationException();
			case "404":
				throw new NotFoundException();
		}

		return page;
	}

	/// <summary>
	/// A cancelled refresh is ignored here, so the store keeps the earlier page.
	/// </summary>
	private void SetPage<PageType>(Task<PageType> p) where PageType : PageBaseDto, new()
	{

		if (p.Status == TaskStatus.RanToCompletion)
			AppStore.SetPage(p.Result);
		else if (p.Status == TaskStatus.Faulted)
			Logger.LogingException(p.Exception.GetBaseException());
	}

	private void SetArchive<TPageType>(Task<TPageType> p) where TPageType : PageDto<TPageType>, new()
	{
		if (p.Status == TaskStatus.RanToCompletion)
			return;

		if (p.Status == TaskStatus.Faulted)
			Logger.LogingException(p.Exception.GetBaseException());
	}
	
	/// <summary>
	/// An empty slug or "/" sends no slug parameter. A null query falls back to the current URL's
	/// query parameters, while an empty dictionary adds none.
	/// </summary>
	private async Task<RoutedContentBaseDto> GetPageAsync(string slug, CancellationToken cancellationToken = default, Dictionary<string, string> query = null)
	{
		var req = Http.Request("content", "cms");
		if (!string.IsNullOrEmpty(slug) && slug != "/")
			req.SetQueryParams(new { slug }, NullValueHandling.Remove);
		req.SetQueryParams((object)query ?? Navigation.CurrentUrl.QueryParams, NullValueHandling.Remove);
		var response = await req.GetAsync(HttpCompletionOption.ResponseContentRead, cancellationToken);

		// Get the page type and model type.
		var pageType = response.Headers.FirstOrDefault("Page-Content") + "Dto";
		// The header value gets "Dto" appended, so "AboutPage" is looked up as "AboutPageDto". An
		// unregistered name leaves the result null.
		var dtoType = Options.Value.GetModelType(pageType);
		RoutedContentBaseDto result = null;
		if (dtoType != null)
			result = await response.CallGenericMethodAsync<RoutedContentBaseDto>(dtoType, nameof(response.GetJsonAsync));

		return result;
	}

	/// <summary>
	/// Posts opened from the current URL get an empty page slug and use the path as their own slug.
	/// </summary>
	public Task<PostType> LoadPostAsync<PostType>(CancellationToken cancellationToken = default) where PostType : PostBaseDto, new()
		=> LoadPostAsync<PostType>(String.Empty, Navigation.CurrentUrl.Path.TrimStart('/'), cancellationToken);

	
	public async Task<TPostType> LoadPostAsync<TPostType>(string pageSlug, string slug, CancellationToken cancellationToken = default) where TPostType : PostBaseDto, new()
	{
		if (RuntimeInformation.ProcessArchitecture == Architecture.Wasm)
		{
			var post = AppStore.GetPage<TPostType>(slug);
			if (post != default)
			{
				GetPostAsync<TPostType>(pageSlug, slug, cancellationToken).ContinueWith(SetPost<TPostType>, cancellationToken).AndForget();
				Logger.LogInformation($"Post is loaded from cache: {slug}");
				return post;
			}
		}
		
		var content = await GetPostAsync<TPostType>(pageSlug, slug, cancellationToken);
		AppStore.SetPage(content);
		return content;
	}
	
	private async Task<TPostType> GetPostAsync<TPostType>(string pageSlug, string slug, CancellationToken cancellationToken = default) where TPostType : PostBaseDto, new()
	{
		// The state key is the post type's name, not the slug, so two slugs with the same
		// TPostType share one memoized entry.
		var post = await StateService.GetOrAddValue(typeof(TPostType).Name, async () => await GetPageAsync(slug, cancellationToken) as TPostType);
		if (post == null)
			return null;

		switch (post.TypeId)
		{
			case "401":
			case "403":
				throw new AuthorizationException();
			case "404":
				throw new NotFoundException();
		}

		return post;
	}

	private void SetPost<TPostType>(Task<TPostType> p) where TPostType : PostBaseDto, new()
	{
		switch (p.Status)
		{
			case TaskStatus.RanToCompletion:
				AppStore.SetPage(p.Result);
				break;
			case TaskStatus.Faulted:
				Logger.LogingException(p.Exception.GetBaseException());
				break;
		}
	}

	/// <summary>
	/// Memoized by content type name, so typeId only matters on the first load for each type. The
	/// result is written to the store on every call.
	/// </summary>
	public async Task<TContentType> LoadContentAsync<TContentType>(string typeId, CancellationToken cancellationToken = default)
		where TContentType : GenericContentDto, new()
	{
		var content = await GetAsync();
		AppStore.SetContent(content);	
		return content;

		async Task<TContentType> GetAsync()
		{
			return await StateService.GetOrAddValue(typeof(TContentType).Name,
				() => GetContentAsync<TContentType>(typeId, cancellationToken));
		}
	}

	private async Task<TContentType> GetContentAsync<TContentType>(string typeId, CancellationToken cancellationToken)
		where TContentType : GenericContentDto, new()
	{
		TContentType error;
		try
		{
			// Only ErrorContentDto fetches the error content for the given typeId. Every other
			// type fetches the fixed PageNotFoundContent endpoint.
			var url = typeof(TContentType) == typeof(ErrorContentDto)
				? Http.Request("content/error", "Api").AppendPathSegment(typeId)
				: Http.Request("content/error/PageNotFoundContent", "Api");
			error = await url.GetJsonAsync<TContentType>(cancellationToken: cancellationToken);
		}
		catch (Exception e)
		{
			// A failed request is logged and replaced by an empty instance carrying the requested
			// typeId, so callers always receive an object.
			Logger.LogingException(e);
			error = new TContentType { TypeId = typeId };
		}

		return error;
	}
}
