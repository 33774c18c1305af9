using Peldevio.Gambling.Cms.Models;

namespace Peldevio.Gambling.Cms.Fields;

/// <summary>A field holding a media file; it has a value when the media is set.</summary>
public class MediaFieldDto
{
    public MediaDto? Media { get; set; }

    public bool HasValue => Media != null;
}

/// <summary>An image field, with an optional image for small screens.</summary>
public class ImageFieldDto : MediaFieldDto
{
    public MediaDto? MediaMobile { get; set; }

    public Guid? Id => Media?.Id;

    public string? Title => Media?.Title;

    public string? Description => Media?.Description;
}

/// <summary>A video field.</summary>
public class VideoFieldDto : MediaFieldDto;

/// <summary>An audio field.</summary>
public class AudioFieldDto : MediaFieldDto;

/// <summary>A single line of text.</summary>
public class StringFieldDto
{
    public string Value { get; set; } = string.Empty;
}

/// <summary>HTML markup.</summary>
public class HtmlFieldDto
{
    public string Value { get; set; } = string.Empty;
}

/// <summary>Plain multi-line text.</summary>
public class TextFieldDto
{
    public string Value { get; set; } = string.Empty;
}

/// <summary>Markdown text, delivered already rendered to markup.</summary>
public class MarkdownFieldDto
{
    public string Value { get; set; } = string.Empty;
}

/// <summary>A colour name or value.</summary>
public class ColorFieldDto
{
    public string Value { get; set; } = string.Empty;
}

/// <summary>A yes/no setting.</summary>
public class CheckBoxFieldDto
{
    public bool Value { get; set; }
}

/// <summary>One value chosen from a list, such as an enum member.</summary>
public class SelectFieldDto<T>
{
    public T Value { get; set; } = default!;
}

/// <summary>A link to a page.</summary>
public class PageFieldDto
{
    public PageInfoDto? Page { get; set; }

    public bool HasValue => Page != null;
}

/// <summary>A link to a post.</summary>
public class PostFieldDto
{
    public PostInfoDto? Post { get; set; }

    public bool HasValue => Post != null;
}

/// <summary>An embedded content item; its runtime type is the content type.</summary>
public class ContentFieldDto
{
    public GenericContentDto? Content { get; set; }

    public bool HasValue => Content != null;
}
