using Peldevio.Gambling.Cms.Fields;

namespace Peldevio.Gambling.Cms.Models;

/// <summary>The search-engine and social-sharing data of a piece of content.</summary>
public interface IMetaDto
{
    string Title { get; }
    string MetaTitle { get; }
    string MetaKeywords { get; }
    string? MetaDescription { get; }
    bool MetaIndex { get; }
    bool MetaFollow { get; }
    string OgTitle { get; }
    string OgDescription { get; }
    ImageFieldDto? OgImage { get; }
}
