/*
 * Blazor page at /live-casino-dev that loads the "live-casino" CMS page, then narrows the
 * inherited game list to Ezugi games and rebuilds its categories from them before the base page
 * generation runs.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Pages;
using Peldevio.Gambling.Public.Themes.Garnotix.Pages.DisplayTemplates;
using Peldevio.Gambling.Enums;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

[Route("/live-casino-dev")]
public partial class LiveCasinoPageDev : BaseCasinoPage
{
    protected override GamingGatewayType GamingGatewayType => GamingGatewayType.Evo;
    
    protected StandardPageDto Page { get; set; }
    
    public LiveCasinoPageDev()
    {
        // Fifty items per page, set before any base-page logic reads it.
        PageSize = 50;
    }

    protected override async Task OnInitAsync()
    {
        Page = await PageLoader.LoadPageAsync<StandardPageDto>("live-casino", cancellationToken: TokenSource.Token);
        await base.OnInitAsync();
    }

    protected override Task Generate(bool isRefreshed = false)
    {
        // Games is replaced in place, so base.Generate sees only games whose Gateway equals
        // "Ezugi" exactly; the match is case-sensitive.
        Games = Games
            .Where(w => w.Gateway == "Ezugi")
            .ToList();
        // Uppercasing before Distinct merges variants like "Live" and "live" into one "LIVE"
        // entry, then sorts them alphabetically.
        Categories = Games.SelectMany(s => s.Categories)
            .Select(s => s.ToUpperInvariant())
            .Distinct()
            .OrderBy(o => o)
            .ToList();

        return base.Generate(isRefreshed);
    }

    protected override Task OnFirstPrerenderAsync()
    {
        // Does no prerender work.
        return Task.CompletedTask;
    }
}
