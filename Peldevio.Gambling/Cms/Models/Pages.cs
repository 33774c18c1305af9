namespace Peldevio.Gambling.Cms.Models;

/// <summary>The base of every page type.</summary>
public class PageBaseDto : RoutedContentBaseDto
{
    /// <summary>A shorter title for menus and breadcrumbs.</summary>
    public string? NavigationTitle { get; set; }

    public bool IsStartPage { get; set; }
}

/// <summary>A page type; <typeparamref name="T"/> is the page type itself.</summary>
public class PageDto<T> : PageBaseDto where T : PageDto<T>;

/// <summary>A page that is not stored in the CMS, described by the view that shows it.</summary>
public class PageInfoDto : PageBaseDto;

/// <summary>An entry of a navigation menu.</summary>
public class PageListDto
{
    public Guid Id { get; set; }

    public string Title { get; set; } = string.Empty;

    /// <summary>Icon URL or SVG path data.</summary>
    public string Icon { get; set; } = string.Empty;

    public string Route { get; set; } = string.Empty;

    public string Slug { get; set; } = string.Empty;
}
