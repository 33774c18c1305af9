/*
 * Defines the operations for loading CMS content, pages, posts and archives as typed DTOs, plus a
 * bulk operation that loads and caches pages by slug. Every generic method requires a
 * parameterless constructor on its result type, so an implementation can create the DTO itself.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Peldevio.Gambling.Cms.Models;

namespace Peldevio.Gambling.Public.Themes.Basic.Services;

public interface IContentLoader
{
    /// <summary>
    /// The typeId string selects which content type to load.
    /// </summary>
    Task<TContentType> LoadContentAsync<TContentType>(string typeId, CancellationToken cancellationToken = default) 
        where TContentType : GenericContentDto, new();

    /// <summary>
    /// The overload without a slug works out which page to load without being given a slug by the
    /// caller.
    /// </summary>
    Task<PageType> LoadPageAsync<PageType>(CancellationToken cancellationToken = default)
        where PageType : PageBaseDto, new();
    
    /// <summary>
    /// The query dictionary defaults to null when it is not passed.
    /// </summary>
    Task<PageType> LoadPageAsync<PageType>(string slug, Dictionary<string, string> query = default, CancellationToken cancellationToken = default)
        where PageType : PageBaseDto, new();

    Task<PostType> LoadPostAsync<PostType>(CancellationToken cancellationToken = default)
        where PostType : PostBaseDto, new();
    
    /// <summary>
    /// A post is addressed by the slug of its page together with its own slug.
    /// </summary>
    Task<PostType> LoadPostAsync<PostType>(string pageSlug, string slug, CancellationToken cancellationToken = default)
        where PostType : PostBaseDto, new();
    
    /// <summary>
    /// The constraint is self-referential: the type argument must derive from PageDto of itself.
    /// </summary>
    Task<TPageType> LoadArchiveAsync<TPageType>(string slug, Dictionary<string, string> query = default, CancellationToken cancellationToken = default)
        where TPageType : PageDto<TPageType>, new();

    /// <summary>
    /// Loads several pages by their slugs and caches them.
    /// </summary>
    Task LoadAndCachePagesAsync(string[] slugs, CancellationToken cancellationToken = default);
}
