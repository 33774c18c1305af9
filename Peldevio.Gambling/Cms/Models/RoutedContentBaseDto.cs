using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Cms.Fields;

namespace Peldevio.Gambling.Cms.Models;

/// <summary>Content that has its own address: the base of pages and posts.</summary>
public abstract class RoutedContentBaseDto : IMetaDto
{
    public Guid Id { get; set; }

    /// <summary>The content type, or "401", "403" or "404" when the server refused or lacks the content.</summary>
    public string TypeId { get; set; } = string.Empty;

    public string Title { get; set; } = string.Empty;

    public string Slug { get; set; } = string.Empty;

    public string Permalink { get; set; } = string.Empty;

    public ImageFieldDto PrimaryImage { get; set; } = new();

    public List<BlockDto> Blocks { get; set; } = [];

    public string MetaTitle { get; set; } = string.Empty;
    public string MetaKeywords { get; set; } = string.Empty;
    public string? MetaDescription { get; set; }
    public bool MetaIndex { get; set; } = true;
    public bool MetaFollow { get; set; } = true;
    public string OgTitle { get; set; } = string.Empty;
    public string OgDescription { get; set; } = string.Empty;
    public ImageFieldDto? OgImage { get; set; }
}
