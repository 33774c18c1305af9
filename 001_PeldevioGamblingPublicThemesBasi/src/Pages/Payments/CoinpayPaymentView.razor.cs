/*
 * Loads a Coinpay payment method's form and limits from the payments gateway API, then submits a
 * deposit or withdrawal for it. LoadAsync builds a validator from the returned min and max limits,
 * the action and the user's balance, and pre-fills amount and name. CreatePaymentSession posts
 * gateway, name and amount, with name and address as query parameters, then follows any returned
 * URL. Both methods share Input, Action and TokenSource.
 */
using Flurl.Http;
using Peldevio.Payment.Gateway;
using Tjt;
using Tjt.AspNetCore.Components.Notifications;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;

public partial class CoinpayPaymentView : BasePaymentView<Coinpay>
{
    /// <summary>
    /// Stays null until LoadAsync gets a response, since it is only assigned there.
    /// </summary>
    private CoinpayValidator? _validator;

    protected override async Task LoadAsync()
    {
        IsLoading.TurnOn();

        try
        {
            var result = await Http
                .Request("payments/gateway", "Api")
                .AppendPathSegments(Action.ToString(), PaymentMethod.Gateway, PaymentMethod.Name)
                .GetJsonAsync<PaymentMethod<Coinpay>>(cancellationToken: TokenSource.Token);

            _validator = new CoinpayValidator(
                result.Limit.MinValue,
                result.Limit.MaxValue,
                Action,
                AppStore.UserBalance.Value.Balance.Value
            );

            Input = result;
            // Takes the first help amount inside the limits, or 0 if none fits; e.g. help amounts
            // 10, 50, 100 with limits 20..500 give 50.
            Input.Form.Amount = HelpAmounts
                .FirstOrDefault(w => w >= result.Limit.MinValue && w <= result.Limit.MaxValue);
            Input.Form.Name = result.Form.SelectList.FirstOrDefault()?.Value;

            // For withdrawals an amount above the balance or not positive falls back to the
            // minimum limit; e.g. balance 30 with preset 50 becomes min 20.
            if ((Action == PaymentAction.Withdraw) && (Input.Form.Amount > AppStore.UserBalance.Value.Balance.Value || Input.Form.Amount <= 0))
            {
                Input.Form.Amount = result.Limit.MinValue;
            }
        }
        catch (Exception ex)
        {
            await AlertErrorAsync(ex);
        }
        finally
        {
            IsLoading.TurnOff();
        }
    }

    protected override async Task CreatePaymentSession()
    {
        // Returns with a warning before any request is sent or processing state is turned on.
        if (Action == PaymentAction.Withdraw && (Input.Form.Amount > AppStore.UserBalance.Value.Balance.Value))
        {
            await NotificationService
                .Warn(Ls("ValidationResource", "InsufficientBalance").ToString());
            return;
        }

        IsProcessing.TurnOn();

        try
        {
            var jsonRequest = new
            {
                PaymentMethod.Gateway,
                PaymentMethod.Name,
                Input.Form.Amount,
            };

            var result = await Http
                .Request("payments/gateway", "Api")
                .AppendPathSegment(Action.ToString().ToLowerInvariant())
                .SetQueryParams(new
                {
                    Input.Form.Name,
                    Input.Form.Address,
                })
                .PostJsonAsync(jsonRequest, cancellationToken: TokenSource.Token)
                .ReceiveJson<PaymentClientResult>();

            // Throws into the catch block if cancelled after the response, skipping navigation and
            // state updates.
            TokenSource.Token.ThrowIfCancellationRequested();

            if (!string.IsNullOrEmpty(result?.Url))
            {
                // Passing true forces a full browser load instead of in-app routing.
                Navigation.NavigateTo(result.Url, true);
            }

            if (Action == PaymentAction.Withdraw)
            {
                await AppStore.RefreshUser();

                PaymentCompletedMessage = L["WithdrawSuccess"];
            }
            else
            {
                Dialog?.CloseAsync();
            }
        }
        catch (Exception ex)
        {
            // Processing state is turned off only on failure; on success it stays on.
            IsProcessing.TurnOff();

            await AlertErrorAsync(ex);
        }
    }
}
