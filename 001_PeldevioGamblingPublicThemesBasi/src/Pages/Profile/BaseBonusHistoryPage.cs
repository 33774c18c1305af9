/*
 * Base for the bonus history page: it reads the currency sign from the user's claims and keeps
 * ActiveBonuses in step with the app store's balance stream. It also loads one page of bonus
 * history through StateService.
 */
using System.Extensions;
using System.Reactive.Linq;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Security.Claims;
using Tjt.AspNetCore.WebAssembly.Users;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;

[Authorize]
public abstract class BaseBonusHistoryPage : BasePage
{
    protected BonusHistoryDto History;

    protected BonusListView ActiveBonuses { get; set; } = new BonusListView();
    protected string CurrencySign { get; set; }

    private int _currentPage;

    protected override async Task OnInitAsync()
    {
        CurrencySign = CurrentUser.FindClaimValue(AppClaimTypes.Currency);

        // Null balances are skipped, and the subscription is disposed together with the page.
        AppStore.UserBalance
            .Where(w => w != null)
            .Subscribe(s =>
            {
                ActiveBonuses = s.Bonuses;
            })
            .DisposeWith(this);

        await LoadAsync();

        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        History = await StateService.GetOrAddValue(nameof(BonusHistoryDto), async () => await Http
           .Request("bonus-history")
           .AppendPathSegment(_currentPage)
           .GetJsonAsync<BonusHistoryDto>(cancellationToken: TokenSource.Token));
    }

    /// <summary>
    /// Stores the page index that LoadAsync uses as its path segment, then runs LoadAsync through
    /// WrapHandled.
    /// </summary>
    protected async Task OnPageChanged(int page)
    {
        _currentPage = page;

        await this.WrapHandled(LoadAsync).Invoke();
    }
}
