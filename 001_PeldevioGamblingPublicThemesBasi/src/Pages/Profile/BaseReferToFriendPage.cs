/*
 * Base for the refer-a-friend page: it loads a page of referred friends through StateService. From
 * the app store's balance stream it also tracks whether the customer has made a deposit.
 */
using System.Extensions;
using System.Reactive.Linq;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Security.Claims;
using Tjt.AspNetCore.WebAssembly.Users;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;

[Authorize]
public abstract class BaseReferToFriendPage : BasePage
{
    protected ReferToFriendDto Friends;

    private int _currentPage;
    protected bool HasDeposit { get; set; }
    protected string CurrencySign { get; set; }

    protected override async Task OnInitAsync()
    {
        CurrencySign = CurrentUser.FindClaimValue(AppClaimTypes.Currency);

        AppStore.UserBalance
            .Where(w => w != null)
            .Subscribe(s =>
            {
                HasDeposit = s.HasDeposit;
                
                // Without a deposit the friend list becomes an empty DTO, even if LoadAsync
                // already set it, so the order of the stream callback and LoadAsync decides what
                // is shown.
                if (!HasDeposit)
                {
                    Friends = new ReferToFriendDto();
                }
                
                // The callback comes from the observable rather than a Blazor event, so
                // StateHasChanged is called to re-render.
                StateHasChanged();
            })
            .DisposeWith(this);

        await LoadAsync();

        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        // Load errors are handled here, which is why OnPageChanged calls LoadAsync without a
        // wrapper.
        try
        {
            Friends = await StateService.GetOrAddValue(nameof(ReferToFriendDto), async () => await Http
                .Request("customers/get-friends")
                .AppendPathSegment(_currentPage)
                .GetJsonAsync<ReferToFriendDto>(cancellationToken: TokenSource.Token));
        }
        catch (Exception e)
        {
            await HandleErrorAsync(e);
        }
    }

    protected async Task OnPageChanged(int page)
    {
        _currentPage = page;

        await LoadAsync();
    }
}
