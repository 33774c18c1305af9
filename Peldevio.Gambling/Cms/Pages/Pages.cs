using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;

namespace Peldevio.Gambling.Cms.Pages;

/// <summary>A plain page of blocks.</summary>
public class StandardPageDto : PageDto<StandardPageDto>;

/// <summary>The home page: hero banners, the sportsbook teaser and ads.</summary>
public class LandingPageDto : PageDto<LandingPageDto>
{
    public List<SimpleHeroRegionDto> Hero { get; set; } = [];

    public SportRegionDto? Sport { get; set; }

    public List<BannerRegionDto> Ads { get; set; } = [];
}

/// <summary>A blog: hero banners and one page of its posts.</summary>
public class BlogPageDto : PageDto<BlogPageDto>
{
    public List<SimpleHeroRegionDto> Hero { get; set; } = [];

    public PostArchiveDto<PostInfoDto>? Archive { get; set; }
}

/// <summary>An about page (terms, rules...), which may offer a printable copy.</summary>
public class AboutPageDto : PageDto<AboutPageDto>
{
    public AboutSettingRegionDto? SettingRegion { get; set; }
}

/// <summary>A help page of questions and answers.</summary>
public class HelpPageDto : PageDto<HelpPageDto>;

/// <summary>A page that shows one game in a frame.</summary>
public class FramePageDto : PageDto<FramePageDto>
{
    public FrameGameRegionDto? Game { get; set; }
}
