/*
 * Two post types, news and blog, which each add a list of hero banners to the shared post fields.
 */
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;

namespace Peldevio.Gambling.Cms.Posts;

/// <summary>A blog post.</summary>
public class StandardPostDto : PostBaseDto
{
    /// <summary>
    /// Starts empty; by its "$type" the list may also hold HeroRegionDto banners that link to a
    /// page.
    /// </summary>
    public List<SimpleHeroRegionDto> Hero { get; set; } = [];
}

/// <summary>A news post.</summary>
public class NewsPostDto : PostBaseDto
{
    public List<SimpleHeroRegionDto> Hero { get; set; } = [];
}
