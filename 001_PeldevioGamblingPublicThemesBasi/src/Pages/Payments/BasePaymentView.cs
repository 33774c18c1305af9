/*
 * Serves as the base Blazor view for payment forms: subclasses load their data through LoadAsync,
 * then the user picks an amount and submits. Submitting posts the gateway, method name and amount
 * to a payments endpoint chosen by the action. Withdrawals are checked against the user balance
 * first, and afterwards the user is refreshed and a success message is set. Deposits close the
 * hosting dialog.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Payment.Gateway;
using Reactive.Bindings;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;

public abstract class BasePaymentView<T> : BaseView where T : AmountInput
{
    /// <summary>
    /// Fixed preset amounts, shared by every instance of every subclass.
    /// </summary>
    protected static readonly decimal[] HelpAmounts = { 50, 200, 500, 2000, 5000 };
    
    protected readonly AsyncReactiveCommand SubmitCommand;

    protected BasePaymentView()
    {
        // Each execution of the command runs CreatePaymentSession, and the subscription is
        // disposed along with the view.
        SubmitCommand = new AsyncReactiveCommand()
            .WithSubscribe(CreatePaymentSession)
            .DisposeWith(this);
    }

    protected override async Task OnInitializedAsync()
    {
        // Subclass data is loaded before the base initialization runs.
        await LoadAsync();
        await base.OnInitializedAsync();
    }

    protected abstract Task LoadAsync();

    [CascadingParameter] public DialogInstance? Dialog { get; set; }

    [Parameter] public PaymentGatewayMethod PaymentMethod { get; set; } = default!;

    [Parameter] public PaymentAction Action { get; set; }
    
    protected PaymentMethod<T> Input { get; set; } = default!;

    protected string? PaymentCompletedMessage { get; set; }

    protected virtual void SelectAmount(decimal value)
        => Input.Form.Amount = value;

    protected virtual async Task CreatePaymentSession()
    {
        // Withdrawals are checked against Balance before any request, so an amount
        // above it never reaches the server.
        if (Action == PaymentAction.Withdraw)
            if (Input.Form.Amount > AppStore.UserBalance.Value!.Balance.Value)
            {
                await NotificationService.Warn(
                    Ls("ValidationResource", "InsufficientBalance").ToString()!
                );
                return;
            }

        // IsProcessing is switched off only in the catch block, so after a successful request it
        // stays on.
        IsProcessing.TurnOn();

        try
        {
            var payload = new
            {
                Gateway = PaymentMethod.Gateway,
                Method = PaymentMethod.Name,
                Input.Form.Amount,
            };

            // The action becomes the last path segment, for example Withdraw posts to
            // payments/gateway/withdraw.
            var session = await Http.Request("payments/gateway", "Api")
                .AppendPathSegment(Action.ToString().ToLowerInvariant())
                .PostJsonAsync(payload, cancellationToken: TokenSource.Token)
                .ReceiveJson<PaymentClientResult>();

            // A cancellation that arrives after the response still skips navigation and the
            // follow-up steps, and ends in the catch block.
            TokenSource.Token.ThrowIfCancellationRequested();

            // A full page load happens for either action whenever the result carries a URL.
            if (!string.IsNullOrEmpty(session?.Url))
                Navigation.NavigateTo(session.Url, forceLoad: true);

            if (Action == PaymentAction.Withdraw)
            {
                await AppStore.RefreshUser();

                PaymentCompletedMessage = L["WithdrawSuccess"];
            }
            else
            {
                // Does nothing when the view is not hosted in a dialog.
                Dialog?.CloseAsync();
            }
        }
        catch (Exception e)
        {
            IsProcessing.TurnOff();

            await AlertErrorAsync(e);
        }
    }
}
