using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;

namespace Peldevio.Gambling.Cms.Content;

/// <summary>The CMS content of a promotion (bonus).</summary>
public class PromotionContentTypeDto : GenericContentDto
{
    public PromotionDescriptionRegionDto Description { get; set; } = new();
}
