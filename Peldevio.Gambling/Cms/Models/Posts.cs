using Peldevio.Gambling.Cms.Fields;

namespace Peldevio.Gambling.Cms.Models;

/// <summary>The base of every post type; a post belongs to a blog page.</summary>
public class PostBaseDto : RoutedContentBaseDto
{
    public string BlogTitle { get; set; } = string.Empty;

    public string BlogPermalink { get; set; } = string.Empty;

    /// <summary>The route of the post below its blog, such as "/news".</summary>
    public string Route { get; set; } = string.Empty;

    public CategoryDto? Category { get; set; }

    public DateTime? Published { get; set; }
}

/// <summary>The category of a post.</summary>
public class CategoryDto
{
    public string Slug { get; set; } = string.Empty;
}

/// <summary>A post as listed in an archive or a block.</summary>
public class PostInfoDto
{
    public Guid Id { get; set; }

    public string Title { get; set; } = string.Empty;

    public string Permalink { get; set; } = string.Empty;

    public string Excerpt { get; set; } = string.Empty;

    public DateTime? Published { get; set; }

    public ImageFieldDto PrimaryImage { get; set; } = new();
}

/// <summary>One page of the posts of a blog.</summary>
public class PostArchiveDto<T>
{
    public List<T> Posts { get; set; } = [];

    public int CurrentPage { get; set; }

    public int TotalPages { get; set; }
}
