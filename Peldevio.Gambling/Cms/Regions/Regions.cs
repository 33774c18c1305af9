using System.Text.Json.Serialization;
using Peldevio.Gambling.Cms.Fields;

namespace Peldevio.Gambling.Cms.Regions;

/// <summary>A title and a text on an optional background.</summary>
public class SimpleContentRegionDto
{
    public StringFieldDto Title { get; set; } = new();

    public HtmlFieldDto Content { get; set; } = new();

    public ImageFieldDto? Background { get; set; }

    public ColorFieldDto? BackgroundColor { get; set; }
}

/// <summary>A hero banner: an image with a title and a subtitle.</summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "$type")]
[JsonDerivedType(typeof(SimpleHeroRegionDto), "SimpleHeroRegion")]
[JsonDerivedType(typeof(HeroRegionDto), "HeroRegion")]
public class SimpleHeroRegionDto
{
    public ImageFieldDto Image { get; set; } = new();

    public StringFieldDto? Title { get; set; }

    public StringFieldDto? SubTitle { get; set; }
}

/// <summary>A hero banner that links to a page.</summary>
public class HeroRegionDto : SimpleHeroRegionDto
{
    public PageFieldDto? Content { get; set; }
}

/// <summary>An advertising banner that links to a page.</summary>
public class BannerRegionDto
{
    public ImageFieldDto Image { get; set; } = new();

    public StringFieldDto? Title { get; set; }

    public StringFieldDto? SubTitle { get; set; }

    public PageFieldDto Content { get; set; } = new();

    public StringFieldDto? ButtonTitle { get; set; }
}

/// <summary>The sportsbook teaser of the landing page.</summary>
public class SportRegionDto
{
    public ImageFieldDto? Image { get; set; }

    public ImageFieldDto? MobileImage { get; set; }

    public StringFieldDto? Title { get; set; }

    public HtmlFieldDto? Description { get; set; }
}

/// <summary>Settings of an about page.</summary>
public class AboutSettingRegionDto
{
    public CheckBoxFieldDto? ShowPrintButton { get; set; }

    public StringFieldDto? PrintButtonText { get; set; }
}

/// <summary>The game that a frame page shows.</summary>
public class FrameGameRegionDto
{
    public StringFieldDto? GameId { get; set; }

    public StringFieldDto? Provider { get; set; }

    public StringFieldDto? Gateway { get; set; }

    public CheckBoxFieldDto? HideFooter { get; set; }
}

/// <summary>The description of a promotion.</summary>
public class PromotionDescriptionRegionDto
{
    public StringFieldDto Title { get; set; } = new();

    public HtmlFieldDto Excerpt { get; set; } = new();

    public HtmlFieldDto Body { get; set; } = new();

    public ImageFieldDto Image { get; set; } = new();

    /// <summary>Hides the generated bonus terms below the text.</summary>
    public CheckBoxFieldDto? AutoContentHidden { get; set; }
}

/// <summary>The site-wide texts.</summary>
public class SiteContentRegionDto
{
    public HtmlFieldDto? Licence { get; set; }
}
