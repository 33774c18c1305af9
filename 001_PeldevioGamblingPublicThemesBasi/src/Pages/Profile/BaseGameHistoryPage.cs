/*
 * Base for the game history page: it reads the currency sign from the user's claims and loads a
 * page of game history through StateService. The DTO type name is the key, and the page index is
 * the last path segment.
 */
using System.Extensions;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Peldevio.Gambling.GameActivities.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Security.Claims;
using Tjt.AspNetCore.WebAssembly.Users;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;

[Authorize]
public abstract class BaseGameHistoryPage : BasePage
{
    protected GameHistoryDto History;

    protected string CurrencySign { get; set; }

    private int _currentPage;

    protected override async Task OnInitAsync()
    {
        CurrencySign = CurrentUser.FindClaimValue(AppClaimTypes.Currency);

        await LoadAsync();

        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        History = await StateService.GetOrAddValue(nameof(GameHistoryDto), async () =>
        {
            return await Http
                .Request("game-history")
                .AppendPathSegment(_currentPage)
                .GetJsonAsync<GameHistoryDto>(cancellationToken: TokenSource.Token);
        });
    }

    /// <summary>
    /// Errors from this reload go through WrapHandled, while OnInitAsync calls LoadAsync directly.
    /// </summary>
    protected async Task OnPageChanged(int page)
    {
        _currentPage = page;

        await this.WrapHandled(LoadAsync).Invoke();
    }
}
