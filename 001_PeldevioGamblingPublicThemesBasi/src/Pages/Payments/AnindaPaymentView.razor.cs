/*
 * Loads the settings of one payment method for the current action, builds a validator from its
 * limits and the user's balance, and renders a payment form whose fields depend on whether the
 * action is a withdrawal. LoadAsync fills Input and _validator. BuildRenderTree shows a loading
 * indicator while IsLoading is on, then either the completion message or, once Input is set, the
 * form. A valid submit runs SubmitCommand. CreatePaymentSession posts the amount and account
 * number, then follows any returned URL and either refreshes the user and sets a withdrawal
 * message or closes the dialog.
 */
using System.Linq.Expressions;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Payment.Gateway;
using Tjt.AspNetCore.Components.Notifications;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;

public class AnindaPaymentView : BasePaymentView<Aninda>
{
    /// <summary>
    /// Assigned in LoadAsync just before Input, so whenever LoadAsync has set Input, this validator
    /// is set too and can be handed to the form.
    /// </summary>
    private AnindaValidator _validator = null!;

    /// <summary>
    /// Fetches the method, builds the validator, and for withdrawals picks a starting amount; any
    /// failure, including a null user balance hit by the ! access, is caught and shown as an alert.
    /// </summary>
    protected override async Task LoadAsync()
    {
        IsLoading.TurnOn();

        try
        {
            // Requests payments/gateway/{action}/{gateway}/{name}, with the action name kept as
            // written, while CreatePaymentSession lowercases it for its POST.
            var paymentMethod = await Http
                .Request("payments/gateway", "Api")
                .AppendPathSegments(Action.ToString(), PaymentMethod.Gateway, PaymentMethod.Name)
                .GetJsonAsync<PaymentMethod<Aninda>>(cancellationToken: TokenSource.Token);

            // The validator captures the balance as it is at load time; later balance changes
            // reach it only if LoadAsync runs again.
            _validator = new(paymentMethod.Limit.MinValue, paymentMethod.Limit.MaxValue, Action,
                AppStore.UserBalance.Value!.Balance.Value);

            Input = paymentMethod;

            if (Action is PaymentAction.Withdraw)
            {
                var balance = AppStore.UserBalance.Value!.Balance.Value;

                // Picks the first quick amount inside the limits. Example: limits 50 to 1000 and
                // quick amounts 20, 100, 500 give 100; if no quick amount fits, FirstOrDefault
                // gives the default value.
                Input.Form.Amount = HelpAmounts
                    .FirstOrDefault(w => w >= paymentMethod.Limit.MinValue && w <= paymentMethod.Limit.MaxValue);

                // Falls back to the minimum when the pick exceeds the balance or is not positive.
                // Example: with a balance of 80, the pick of 100 is replaced by 50.
                if (Input.Form.Amount > balance || Input.Form.Amount <= 0)
                    Input.Form.Amount = paymentMethod.Limit.MinValue;
            }
        }
        catch (Exception error)
        {
            await AlertErrorAsync(error);
        }
        finally
        {
            // Runs on success and failure alike, so the loading indicator always clears and the
            // form or an empty area is shown.
            IsLoading.TurnOff();
        }
    }

    protected override async Task CreatePaymentSession()
    {
        // Rejects an amount above the current balance before any request, with a localized
        // warning; IsProcessing is never turned on on this path.
        if (Action is PaymentAction.Withdraw && Input.Form.Amount > AppStore.UserBalance.Value!.Balance.Value)
        {
            await NotificationService.Warn(Ls("ValidationResource", "InsufficientBalance").ToString());
            return;
        }

        // Turns on the spinner overlay in the form; only the catch turns it off, so on success it
        // stays on while the page navigates, shows the message or closes.
        IsProcessing.TurnOn();
        
        try
        {
            // The account number travels as the query parameter Value; deposits do not render the
            // account field, so it is sent with whatever the form holds.
            var query = new
            {
                Value = Input.Form.AccountNumber
            };

            var body = new
            {
                Gateway = PaymentMethod.Gateway,
                Name = PaymentMethod.Name,
                Amount = Input.Form.Amount
            };
            
            // Posts to payments/gateway/{action in lowercase}, for example
            // payments/gateway/withdraw, and reads the reply as a PaymentClientResult.
            var result = await Http
                .Request("payments/gateway", "Api")
                .AppendPathSegment(Action.ToString().ToLowerInvariant())
                .SetQueryParams(query)
                .PostJsonAsync(body, cancellationToken: TokenSource.Token).ReceiveJson<PaymentClientResult>();

            // A cancellation that lands after the reply throws here into the catch, so no
            // navigation or message follows.
            TokenSource.Token.ThrowIfCancellationRequested();
            
            // Forces a full page load to the returned URL; the code below still runs after the
            // call.
            if (!string.IsNullOrEmpty(result?.Url))
            {
                Navigation.NavigateTo(result.Url, true);
            }
            
            if (Action is PaymentAction.Withdraw)
            {
                // Refreshes the user so the new balance is shown; setting PaymentCompletedMessage
                // then switches the render to the message branch.
                await AppStore.RefreshUser();
                PaymentCompletedMessage = (string)L["WithdrawSuccess"];
            }
            else
            {
                // Deposits close the hosting dialog if there is one; the returned task is not
                // awaited.
                Dialog?.CloseAsync();
            }
        }
        catch (Exception error)
        {
            IsProcessing.TurnOff();
            
            await AlertErrorAsync(error);
        }
    }

    /// <summary>
    /// Hand-written render tree; each sequence number is a fixed literal tied to its call site, so
    /// the diffing can match frames between renders, and a number must not be reused for a
    /// different call.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoadingIndicator>(0);
        builder.AddAttribute(1, "FadeIn", true);
        builder.AddAttribute(2, "Initializing", IsLoading.Value);
        builder.AddAttribute(3, "Class", "h-full");
        builder.AddAttribute(4, "Visible", IsLoading.Value);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            // The completion message wins over the form and is emitted as raw markup, so HTML in
            // the localized text is rendered, not escaped.
            if (!string.IsNullOrEmpty(PaymentCompletedMessage))
            {
                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "absolute bg-orange-100 border-l-4 border-orange-500 text-orange-700 p-4");
                content.AddAttribute(8, "role", "alert");
                content.AddContent(9, (MarkupString)PaymentCompletedMessage);
                content.CloseElement();
            }
            else if (Input is not null)
            {
                // Validates Input.Form with _validator and runs SubmitCommand only when the model
                // is valid.
                content.OpenComponent<FormValidations>(10);
                content.AddAttribute(11, "Model", Input.Form);
                content.AddAttribute(12, "class", "flex flex-col gap-4 ");
                content.AddAttribute(13, "ModelValidator", _validator);
                content.AddAttribute(14, "OnValidSubmit",
                    EventCallback.Factory.Create(this, async () => await SubmitCommand.ExecuteAsync()));
                content.AddAttribute(15, "ChildContent", (RenderFragment)(form =>
                {
                    // Draws the spinner over the form while a payment request is in flight.
                    if (IsProcessing.Value)
                    {
                        form.OpenComponent<Overlay>(16);
                        form.AddAttribute(17, "Visible", true);
                        form.AddAttribute(18, "Absolute", true);
                        form.AddAttribute(19, "LightBackground", true);
                        form.AddAttribute(20, "ChildContent", (RenderFragment)(overlay =>
                        {
                            overlay.OpenComponent<CircleFade>(21);
                            overlay.AddAttribute(22, "Color", "primary");
                            overlay.AddAttribute(23, "Size", "60px");
                            overlay.AddAttribute(24, "Center", true);
                            overlay.CloseComponent();
                        }));
                        form.CloseComponent();
                    }

                    // Renders the withdraw-only fields: the amount input with the currency prefix,
                    // the method icon, and the account number with its validation message.
                    form.OpenComponent<Template>(25);
                    form.AddAttribute(26, "If", new Func<bool>(() => Action == PaymentAction.Withdraw));
                    form.AddAttribute(27, "ChildContent", (RenderFragment)(withdraw =>
                    {
                        withdraw.OpenElement(28, "fieldset");
                        withdraw.AddAttribute(29, "class", "flex justify-between items-center space-x-8 gap-x-2");

                        withdraw.OpenElement(30, "div");
                        withdraw.AddAttribute(31, "class", "relative w-full");
                        withdraw.OpenElement(32, "div");
                        withdraw.AddAttribute(33, "class", "absolute flex border border-transparent rounded-full overflow-hidden left-1 top-0 h-full w-8");
                        withdraw.OpenElement(34, "div");
                        withdraw.AddAttribute(35, "class", "flex items-center justify-center text-gray-500 h-full w-full");
                        withdraw.OpenElement(36, "span");
                        withdraw.AddContent(37, AppStore.UserBalance.Value?.Currency);
                        withdraw.CloseElement();
                        withdraw.CloseElement();
                        withdraw.CloseElement();

                        // Value, ValueChanged and ValueExpression together form a two-way binding
                        // to Amount; the expression lets the edit context tie validation to that
                        // field.
                        withdraw.OpenComponent<InputNumberOnInput>(39);
                        withdraw.AddAttribute(40, "class", "form-input !pl-12 ");
                        withdraw.AddAttribute(41, "type", "number");
                        withdraw.AddAttribute(42, "min", Input.Limit.MinValue);
                        withdraw.AddAttribute(43, "max", Input.Limit.MaxValue);
                        withdraw.AddAttribute(44, "step", "1");
                        withdraw.AddAttribute(45, "placeholder", "Enter value...");
                        withdraw.AddAttribute(46, "Value", Input.Form.Amount);
                        withdraw.AddAttribute(47, "ValueChanged",
                            EventCallback.Factory.Create<decimal?>(this, (decimal? value) => { Input.Form.Amount = value; }));
                        withdraw.AddAttribute(48, "ValueExpression",
                            (Expression<Func<decimal?>>)(() => Input.Form.Amount));
                        withdraw.CloseComponent();
                        withdraw.CloseElement();

                        withdraw.OpenComponent<Image>(50);
                        // A missing icon becomes an empty source instead of null.
                        withdraw.AddAttribute(51, "Src", PaymentMethod.Icon ?? "");
                        withdraw.AddAttribute(52, "Class", "w-24");
                        withdraw.AddAttribute(53, "Fluid", true);
                        withdraw.CloseComponent();
                        withdraw.CloseElement();

                        withdraw.OpenElement(55, "fieldset");
                        withdraw.OpenElement(56, "label");
                        withdraw.AddAttribute(57, "class", "form-label");
                        withdraw.AddContent(58, (string)L["AccountNumber"]);
                        withdraw.CloseElement();

                        withdraw.OpenElement(60, "div");
                        withdraw.AddAttribute(61, "class", "relative");
                        withdraw.OpenComponent<InputText>(62);
                        withdraw.AddAttribute(63, "class", "form-input");
                        withdraw.AddAttribute(64, "Value", Input.Form.AccountNumber);
                        withdraw.AddAttribute(65, "ValueChanged",
                            EventCallback.Factory.Create<string>(this, (string value) => { Input.Form.AccountNumber = value; }));
                        withdraw.AddAttribute(66, "ValueExpression",
                            (Expression<Func<string>>)(() => Input.Form.AccountNumber));
                        withdraw.CloseComponent();

                        // Shows the validator's errors for the AccountNumber field under the
                        // input.
                        withdraw.OpenComponent<ValidationMessage<string>>(68);
                        withdraw.AddAttribute(69, "For", (Expression<Func<string>>)(() => Input.Form.AccountNumber));
                        withdraw.CloseComponent();
                        withdraw.CloseElement();
                        withdraw.CloseElement();
                    }));
                    form.CloseComponent();

                    // Header row shown for every action: the action label, the minimum and maximum
                    // limits and the method icon.
                    form.OpenElement(71, "div");
                    form.AddAttribute(72, "class", "flex items-center justify-between gap-2 flex-wrap");
                    form.OpenElement(73, "span");
                    form.AddContent(74, (string)L[Action.ToString()]);
                    form.CloseElement();
                    form.OpenElement(76, "div");
                    form.OpenElement(77, "span");
                    form.AddAttribute(78, "class", "mx-2");
                    form.AddContent(79, (string)L["Min."]);
                    form.AddContent(80, " ");
                    form.AddContent(81, Input.Limit.MinValue);
                    form.CloseElement();
                    form.OpenElement(83, "span");
                    form.AddAttribute(84, "class", "mx-2");
                    form.AddContent(85, (string)L["Max."]);
                    form.AddContent(86, " ");
                    form.AddContent(87, Input.Limit.MaxValue);
                    form.CloseElement();
                    form.CloseElement();
                    form.OpenComponent<Image>(89);
                    form.AddAttribute(90, "Src", PaymentMethod.Icon ?? "");
                    form.AddAttribute(91, "Class", "w-24");
                    form.AddAttribute(92, "Fluid", true);
                    form.CloseComponent();
                    form.CloseElement();

                    form.OpenComponent<Template>(94);
                    form.AddAttribute(95, "If", new Func<bool>(() => Action == PaymentAction.Withdraw));
                    form.AddAttribute(96, "ChildContent", (RenderFragment)(amounts =>
                    {
                        amounts.OpenElement(97, "div");
                        amounts.AddAttribute(98, "class", "flex gap-2");

                        // Offers only quick amounts within the limits and not above the current
                        // balance. Example: limits 50 to 1000, balance 300, quick amounts 20, 100,
                        // 500 leave just 100.
                        foreach (var item in HelpAmounts.Where(w =>
                                     w >= Input.Limit.MinValue && w <= Input.Limit.MaxValue &&
                                     w <= AppStore.UserBalance.Value!.Balance.Value))
                        {
                            amounts.OpenElement(99, "button");
                            amounts.AddAttribute(100, "type", "button");
                            amounts.AddAttribute(101, "onclick",
                                EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAmount(item)));
                            // Highlights the button whose value equals the current amount;
                            // clicking one calls SelectAmount with that value.
                            amounts.AddAttribute(102, "class",
                                " " + (Input.Form.Amount == item ? "bg-primary text-primary-text" : "btn-outline-primary") +
                                " rounded-full w-12 h-12 mx-auto");
                            // Keys each button by its value, so quick amounts must be distinct for
                            // the keys to stay unique.
                            amounts.SetKey(item);
                            amounts.AddContent(103, item);
                            amounts.CloseElement();
                        }

                        amounts.CloseElement();
                    }));
                    form.CloseComponent();

                    form.OpenElement(105, "button");
                    form.AddAttribute(106, "type", "submit");
                    // The submit button is disabled whenever SubmitCommand reports it cannot run.
                    form.AddAttribute(107, "disabled", !SubmitCommand.CanExecute());
                    form.AddAttribute(108, "class", "btn btn-primary w-full mt-6");
                    form.AddContent(109, (string)L[Action.ToString()]);
                    form.CloseElement();
                }));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
