/*
 * Confirms an email address from a link's query values. The page starts in processing state, and
 * on its first render it either posts the user id and token to the confirm-email endpoint or, if
 * either value is missing, shows warnings. After a request that does not throw, an authenticated
 * visitor's data is refreshed and a bonus alert may appear, and Success then mirrors the server's
 * boolean. Every path ends with processing turned off and a re-render.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.Models;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

[AllowAnonymous]
public class BaseConfirmEmailPage : BasePage
{
    [Parameter] [SupplyParameterFromQuery] public Guid? UserId { get; set; }

    [Parameter] [SupplyParameterFromQuery] public string? Token { get; set; }

    protected bool Success { get; set; }

    protected override void OnInitialized()
    {
        // Processing is on from the start so the page shows as busy until OnFirstAfterRenderAsync
        // has submitted or rejected the link.
        IsProcessing.TurnOn();
        base.OnInitialized();
    }

    private async Task OnSubmit()
    {
        try
        {
            var result = await Http.Request("api/auth/confirm-email")
                .PostJsonAsync(new ConfirmEmailDto(UserId, Token))
                .ReceiveJson<OperationResult<bool>>();


            if (CurrentUser.IsAuthenticated)
            {
                var user = await AppStore.RefreshUser();
                // With a null user the null-conditional count is null and the comparison is false,
                // so no alert appears; only the first bonus is named in the alert.
                if (user?.Bonuses.Count > 0)
                {
                    var firstBonus = user.Bonuses.FirstOrDefault();
                    AlertManager.Alerts.Success(
                        L["BonusReceived", Currency.Create(user.Currency, firstBonus?.BonusAmountValue),
                            firstBonus?.DisplayName]);
                }
            }

            // Set from the server's result, once the request and any user refresh finished without
            // throwing; a refused confirmation gets the same warning as missing parameters.
            Success = result.Result;
            if (!Success)
                AlertManager.Alerts.Warning(L["DefaultErrorMessage"]);
        }
        catch (Exception ex)
        {
            await this.AlertErrorAsync(ex);
        }
        finally
        {
            IsProcessing.TurnOff();
        }
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        if (UserId != null && !String.IsNullOrEmpty(Token))
        {
            await OnSubmit();
        }
        else
        {
            AlertManager.Alerts.Warning(L["DefaultErrorMessage"]);
            AlertManager.Alerts.Warning(L["Parameters are missing"]);
            IsProcessing.TurnOff();
        }

        await InvokeStateHasChanged();
        await base.OnFirstAfterRenderAsync();
    }
}
