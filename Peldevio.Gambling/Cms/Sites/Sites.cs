using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;
using Tjt;

namespace Peldevio.Gambling.Cms.Sites;

/// <summary>The site: its title, logo and site-wide texts.</summary>
public class GamblingSiteDto
{
    public string Title { get; set; } = string.Empty;

    public ImageFieldDto? Logo { get; set; }

    public SiteContentRegionDto? Content { get; set; }
}

/// <summary>The menus of the site.</summary>
public class NavigationDto
{
    public PageListDto[] Main { get; set; } = [];

    public PageListDto[] Games { get; set; } = [];

    public PageListDto[] Abouts { get; set; } = [];

    public PageListDto[] Faqs { get; set; } = [];

    /// <summary>The payment providers shown in the footer: name and image file.</summary>
    public NamedParameter[] PaymentProviders { get; set; } = [];
}
