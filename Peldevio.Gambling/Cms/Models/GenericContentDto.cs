using System.Text.Json.Serialization;
using Peldevio.Gambling.Cms.Content;

namespace Peldevio.Gambling.Cms.Models;

/// <summary>Content without an address, embedded in pages; <see cref="TypeId"/> names its type.</summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "$type")]
[JsonDerivedType(typeof(ErrorContentDto), "ErrorContent")]
[JsonDerivedType(typeof(PromotionContentTypeDto), "PromotionContentType")]
public class GenericContentDto
{
    public Guid Id { get; set; }

    public string TypeId { get; set; } = string.Empty;

    public string? Title { get; set; }
}
