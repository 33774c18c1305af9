/*
 * Shows a live casino page that loads its CMS page content first, then hands off to the shared
 * casino page initialization with a page size of 50 and the Live gateway type.
 */
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Public.Themes.Basic.Pages;
using Peldevio.Gaming.Gateway;
using ReactiveProperty.Blazor;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages;

public partial class LiveCasinoPage : BaseCasinoPage
{
    public LiveCasinoPage()
    {
        PageSize = 50;
    }

    protected override GamingGatewayType GamingGatewayType { get; } = GamingGatewayType.Live;
    protected StandardPageDto Page { get; set; } = default!;

    protected override async Task OnInitAsync()
    {
        Page = await PageLoader.LoadPageAsync<StandardPageDto>(default(CancellationToken));
        // Asks for a re-render so the loaded page content can show before the base initialization
        // finishes.
        StateHasChanged();

        await base.OnInitAsync();
    }

}
