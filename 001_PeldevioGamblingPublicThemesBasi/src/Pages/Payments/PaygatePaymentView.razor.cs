/*
 * Loads a payment method's settings from the gateway API and sends a deposit or withdrawal request
 * for it. LoadAsync fetches the method's limits, builds the amount validator from those limits and
 * the user's current balance, and for withdrawals picks a starting amount. CreatePaymentSession
 * then posts the amount with any account and document numbers, and redirects to a returned URL. It
 * relies on LoadAsync having set Input first.
 */
using System.Linq.Expressions;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Peldevio.Payment.Gateway;
using Reactive.Bindings;
using Tjt.AspNetCore.Components.Notifications;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Payment.Gateway.WebAssembly;


namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;

public partial class PaygatePaymentView : BasePaymentView<Paygate> {
    #region Fields
    /// <summary>
    /// Assigned in LoadAsync, so it is only usable after that call succeeds.
    /// </summary>
    private PaygateValidator _validator = null!;
    #endregion

    #region Methods

    /// <inheritdoc />
    protected override async Task LoadAsync() {
        IsLoading.TurnOn();
        try {
            // LOAD PAYMENT METHOD
            // ----------------------------------------------------------------------------------------
            var result = await Http
                .Request("payments/gateway", "Api")
                .AppendPathSegments(Action.ToString(), PaymentMethod.Gateway, PaymentMethod.Name)
                .GetJsonAsync<PaymentMethod<Paygate>>(cancellationToken: TokenSource.Token);


            // SETUP VALIDATOR
            // ----------------------------------------------------------------------------------------
            _validator = new(
                result.Limit.MinValue,
                result.Limit.MaxValue,
                Action,
                AppStore.UserBalance.Value.Balance.Value
            );


            Input = result;
            // Initial value
            if (Action is PaymentAction.Withdraw) {
                // The validator and this starting amount use the balance as read at load time.
                var balance = AppStore.UserBalance.Value.Balance.Value;
                // Initial value.
                Input!.Form.Amount = HelpAmounts
                        .FirstOrDefault(w => w >= result.Limit.MinValue && w <= result.Limit.MaxValue);

                // FirstOrDefault yields 0 when no help amount is within the limits, so that case
                // also falls back to the minimum. For example, with help amounts 10, 50 and 100,
                // limits 20 to 200 and a balance of 30, 50 is picked first, then replaced by 20.
                if (Input.Form.Amount > balance || Input.Form.Amount <= 0)
                    Input.Form.Amount = result.Limit.MinValue;
            }
        }
        catch (Exception exception) {
            await AlertErrorAsync(exception);
        }
        finally {
            IsLoading.TurnOff();
        }
    }

    /// <inheritdoc />
    protected override async Task CreatePaymentSession() {
        // Checks the balance before any request is sent, so an obvious overdraft never reaches the
        // API.
        if (Action is PaymentAction.Withdraw &&
            Input!.Form.Amount > AppStore.UserBalance.Value.Balance.Value) {
            await NotificationService.Warn(Ls("ValidationResource", "InsufficientBalance").ToString());
            return;
        }

        IsProcessing.TurnOn();
        try {
            var charge = new {
                PaymentGateway = PaymentMethod.Gateway,
                PaymentMethod = PaymentMethod.Name,
                Amount = Input!.Form.Amount,
            };

            var result = await Http
                .Request("payments/gateway", "Api")
                .AppendPathSegment(Action.ToString().ToLowerInvariant())
                .SetQueryParams(new { Input.Form.AccountNumber, Input.Form.DocumentNumber },
                    NullValueHandling.Remove)
                .PostJsonAsync(charge, cancellationToken: TokenSource.Token)
                .ReceiveJson<PaymentClientResult>();

            TokenSource.Token.ThrowIfCancellationRequested();

            if (result?.Url is not null && !string.IsNullOrEmpty(result.Url)) {
                // The second argument forces a full page load to the returned URL.
                Navigation.NavigateTo(result.Url, true);
            }

            if (Action is PaymentAction.Withdraw) {
                await AppStore.RefreshUser();
                PaymentCompletedMessage = L["WithdrawSuccess"];
            }
            else {
                Dialog?.CloseAsync();
            }
        }
        catch (Exception exception) {
            // Only the failure path clears the processing flag; after success it stays on.
            IsProcessing.TurnOff();
            await AlertErrorAsync(exception);
        }
    }
    #endregion
}
