using System.Text.Json.Serialization;
using Peldevio.Gambling.Cms.Fields;

namespace Peldevio.Gambling.Cms.Blocks;

/// <summary>A block of page content. Its JSON carries "$type", the type name less "Dto".</summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "$type")]
[JsonDerivedType(typeof(AudioBlockDto), "AudioBlock")]
[JsonDerivedType(typeof(ColumnBlockDto), "ColumnBlock")]
[JsonDerivedType(typeof(HtmlBlockDto), "HtmlBlock")]
[JsonDerivedType(typeof(TextBlockDto), "TextBlock")]
[JsonDerivedType(typeof(MarkdownBlockDto), "MarkdownBlock")]
[JsonDerivedType(typeof(QuoteBlockDto), "QuoteBlock")]
[JsonDerivedType(typeof(SeparatorBlockDto), "SeparatorBlock")]
[JsonDerivedType(typeof(ContentBlockDto), "ContentBlock")]
[JsonDerivedType(typeof(PageBlockDto), "PageBlock")]
[JsonDerivedType(typeof(PostBlockDto), "PostBlock")]
[JsonDerivedType(typeof(VideoBlockDto), "VideoBlock")]
[JsonDerivedType(typeof(ImageBlockDto), "ImageBlock")]
[JsonDerivedType(typeof(BannerBlockDto), "BannerBlock")]
[JsonDerivedType(typeof(BannerGalleryBlockDto), "BannerGalleryBlock")]
[JsonDerivedType(typeof(FaqBlockDto), "FaqBlock")]
[JsonDerivedType(typeof(FaqsBlockDto), "FaqsBlock")]
public abstract class BlockDto
{
    public string Id { get; set; } = string.Empty;

    /// <summary>The block type: the type name less "Dto", as the components are registered.</summary>
    [JsonIgnore]
    public string Type => GetType().Name.Replace("Dto", "");
}

/// <summary>An audio player.</summary>
public class AudioBlockDto : BlockDto
{
    public AudioFieldDto Body { get; set; } = new();
}

/// <summary>Blocks laid out side by side.</summary>
public class ColumnBlockDto : BlockDto
{
    public List<BlockDto> Items { get; set; } = [];
}

/// <summary>HTML markup.</summary>
public class HtmlBlockDto : BlockDto
{
    public HtmlFieldDto Body { get; set; } = new();
}

/// <summary>Text.</summary>
public class TextBlockDto : BlockDto
{
    public TextFieldDto Body { get; set; } = new();
}

/// <summary>Markdown text.</summary>
public class MarkdownBlockDto : BlockDto
{
    public MarkdownFieldDto Body { get; set; } = new();
}

/// <summary>A quotation and its author.</summary>
public class QuoteBlockDto : BlockDto
{
    public TextFieldDto Body { get; set; } = new();

    public StringFieldDto Author { get; set; } = new();
}

/// <summary>A horizontal rule.</summary>
public class SeparatorBlockDto : BlockDto;

/// <summary>An embedded content item, shown by the component registered for its TypeId.</summary>
public class ContentBlockDto : BlockDto
{
    public ContentFieldDto Body { get; set; } = new();
}

/// <summary>A teaser of another page.</summary>
public class PageBlockDto : BlockDto
{
    public PageFieldDto Body { get; set; } = new();
}

/// <summary>A teaser of a post.</summary>
public class PostBlockDto : BlockDto
{
    public PostFieldDto Body { get; set; } = new();
}

/// <summary>A video player.</summary>
public class VideoBlockDto : BlockDto
{
    public VideoFieldDto Body { get; set; } = new();
}

/// <summary>An image, drawn at the given aspect ratio.</summary>
public class ImageBlockDto : BlockDto
{
    public ImageFieldDto Body { get; set; } = new();

    public SelectFieldDto<ImageAspect> Aspect { get; set; } = new();
}

/// <summary>An image with a title and a description.</summary>
public class BannerBlockDto : ImageBlockDto
{
    public HtmlFieldDto? Title { get; set; }

    public HtmlFieldDto? Description { get; set; }
}

/// <summary>A carousel of banner and image blocks.</summary>
public class BannerGalleryBlockDto : BlockDto
{
    public List<BlockDto> Items { get; set; } = [];
}

/// <summary>A question and its answer.</summary>
public class FaqBlockDto : BlockDto
{
    public StringFieldDto Question { get; set; } = new();

    public HtmlFieldDto Answer { get; set; } = new();
}

/// <summary>A titled list of questions (FAQ blocks).</summary>
public class FaqsBlockDto : BlockDto
{
    public StringFieldDto? Title { get; set; }

    public List<BlockDto> Items { get; set; } = [];
}

/// <summary>The aspect ratio of an image block; Original keeps the image's own.</summary>
public enum ImageAspect
{
    Original,
    Aspect1_1,
    Aspect16_9,
    Aspect2_1,
    Aspect1_2,
}
