namespace Peldevio.Gambling.Cms.Models;

/// <summary>A media file of the CMS.</summary>
public class MediaDto
{
    public Guid Id { get; set; }

    public MediaType Type { get; set; }

    public string PublicUrl { get; set; } = string.Empty;

    public string? Title { get; set; }

    public string? AltText { get; set; }

    public string? Description { get; set; }
}

/// <summary>The kind of a media file.</summary>
public enum MediaType
{
    Image,
    Video,
    Audio,
}
