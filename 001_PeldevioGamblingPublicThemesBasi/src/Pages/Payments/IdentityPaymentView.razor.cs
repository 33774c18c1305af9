/*
 * Loads one gateway payment method for a deposit or withdrawal, then posts the chosen amount and
 * identity number to start a payment session. LoadAsync fetches the method's form and limits,
 * builds the validator from those limits and the user's balance, and for withdrawals preselects an
 * amount. CreatePaymentSession posts the request, then redirects to any returned URL, refreshes
 * the user after a withdrawal, or otherwise closes the dialog.
 */
using System.ComponentModel.DataAnnotations;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Payment.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;

public partial class IdentityPaymentView : BasePaymentView<IdentityPaymentInput>
{
    /// <summary>
    /// Set only inside LoadAsync, so it stays null until a load succeeds.
    /// </summary>
    IdentityPaymentInputValidator _validator = null!;

    protected override async Task LoadAsync()
    {
        IsLoading.TurnOn();
        try
        {
            var result = await Http.Request("payments/gateway", "Api")
                .AppendPathSegments(Action.ToString(), PaymentMethod.Gateway, PaymentMethod.Name)
                .GetJsonAsync<PaymentMethod<IdentityPaymentInput>>(HttpCompletionOption.ResponseContentRead,
                    TokenSource.Token);
            // Uses the balance at load time; later balance changes are not seen until LoadAsync
            // runs again.
            _validator = new IdentityPaymentInputValidator(true, result.Limit.MinValue, result.Limit.MaxValue, Action,
                AppStore.UserBalance.Value.Balance.Value);
            Input = result;
            if (Action == PaymentAction.Withdraw)
            {
                var userBalance = AppStore.UserBalance.Value.Balance.Value;
                // With limits 50–500 and suggestions 10, 100, 1000, this picks 100; if none fits,
                // the default 0 is caught by the next check.
                Input.Form.Amount = HelpAmounts.FirstOrDefault(w =>
                    w >= result.Limit.MinValue && w <= result.Limit.MaxValue);
                // A suggestion above the balance also falls back to the minimum.
                if (Input.Form.Amount > userBalance || Input.Form.Amount <= 0)
                    Input.Form.Amount = result.Limit.MinValue;
            }
        }
        catch (Exception e)
        {
            await AlertErrorAsync(e);
        }
        finally
        {
            IsLoading.TurnOff();
        }
    }

    protected override async Task CreatePaymentSession()
    {
        // Checked again because the amount may have been edited since loading.
        if (Action == PaymentAction.Withdraw && Input.Form.Amount > AppStore.UserBalance.Value.Balance.Value)
        {
            await NotificationService.Warn(Ls("ValidationResource", "InsufficientBalance").ToString());
            return;
        }

        IsProcessing.TurnOn();
        try
        {
            var viewModel = new
            {
                Gateway = PaymentMethod.Gateway,
                PaymentMethod = PaymentMethod.Name,
                Amount = Input.Form.Amount
            };
            var response = await Http.Request("payments/gateway", "Api")
                .AppendPathSegment(Action.ToString().ToLowerInvariant())
                .SetQueryParams(new { Input.Form.IdentityNumber }, NullValueHandling.Remove)
                .PostJsonAsync(viewModel, cancellationToken: TokenSource.Token)
                .ReceiveJson<PaymentClientResult>();
            TokenSource.Token.ThrowIfCancellationRequested();
            if (!string.IsNullOrEmpty(response?.Url)) Navigation.NavigateTo(response.Url, true);
            if (Action == PaymentAction.Withdraw)
            {
                await AppStore.RefreshUser(CancellationToken.None);
                PaymentCompletedMessage = L["WithdrawSuccess"]!;
            }
            else
            {
                _ = Dialog?.CloseAsync();
            }
        }
        catch (Exception ex)
        {
            // The processing flag is cleared only on failure, letting the form be submitted again.
            IsProcessing.TurnOff();
            await HandleErrorAsync(ex);
        }
    }
}
