using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Regions;

namespace Peldevio.Gambling.Cms.Content;

/// <summary>The text of an error page (page not found, unauthorized, internal error).</summary>
public class ErrorContentDto : GenericContentDto
{
    public SimpleContentRegionDto Content { get; set; } = new();
}
