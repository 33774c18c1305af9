/*
 * Fetches a payment method's amount limits from the gateway API and renders a deposit or
 * withdrawal amount form inside a loading indicator. LoadAsync sets _validator and Input.
 * BuildRenderTree then shows either the completion message or, once Input is non-null, the
 * validated form. BuildForm draws the amount field, the limit labels, the quick-pick amount
 * buttons and the submit button. BuildForm reads Input.Limit and Input.Form directly, so it must
 * only run after Input has been set.
 */
using System.Linq.Expressions;
using System.Extensions.Collections.Generic;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Payment.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;

public class DefaultPaymentView : BasePaymentView<AmountInput>
{
    /// <summary>
    /// Assigned in LoadAsync just before Input, so whenever the form renders with a non-null Input
    /// this validator already holds the fetched limits.
    /// </summary>
    private AmountInputValidator _validator = null!;

    protected override async Task LoadAsync()
    {
        IsLoading.TurnOn();
        try
        {
            // The action name, gateway and method name are appended as path segments after
            // "payments/gateway". TokenSource lets the request be cancelled.
            var paymentMethod = await Http.Request("payments/gateway", "Api").AppendPathSegments(Action.ToString(), PaymentMethod.Gateway, PaymentMethod.Name).GetJsonAsync<PaymentMethod<AmountInput>>(cancellationToken: TokenSource.Token);

            // Validation bounds come from the server's limits, not from the markup's min and max
            // attributes.
            _validator = new(paymentMethod.Limit.MinValue, paymentMethod.Limit.MaxValue);

            Input = paymentMethod;

            // The default amount is the first help amount inside the limits. For example, help
            // amounts 5, 10 and 50 with limits 10 to 100 give 10. With no match, FirstOrDefault
            // yields the element type's default.
            Input.Form.Amount = HelpAmounts.FirstOrDefault(w => w >= paymentMethod.Limit.MinValue && w <= paymentMethod.Limit.MaxValue);

            // For a withdrawal, an amount above the user's balance or not positive falls back to
            // the minimum limit. For example, with a balance of 20 and a default of 50, Amount
            // becomes MinValue.
            if (Action == PaymentAction.Withdraw && (Input.Form.Amount > AppStore.UserBalance.Value.Balance.Value || Input.Form.Amount <= 0))
            {
                Input.Form.Amount = paymentMethod.Limit.MinValue;
            }
        }
        catch (Exception ex)
        {
            // On failure the error is shown as an alert, and Input keeps its previous value.
            await this.AlertErrorAsync(ex);
        }
        finally
        {
            // Running in finally clears the loading flag on both success and failure.
            IsLoading.TurnOff();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Blazor's diffing relies on the sequence numbers. Each is a fixed constant for its source
        // position, and they must stay unique and in order when markup is edited.
        builder.OpenComponent<LoadingIndicator>(0);
        builder.AddAttribute(1, "FadeIn", true);
        builder.AddAttribute(2, "Initializing", IsLoading.Value);
        builder.AddAttribute(3, "Class", "h-full");
        builder.AddAttribute(4, "Visible", IsLoading.Value);
        builder.AddAttribute(5, "ChildContent", new RenderFragment(content =>
        {
            // A completion message replaces the whole form, and the return skips building the
            // form.
            if (!string.IsNullOrEmpty(PaymentCompletedMessage))
            {
                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "absolute bg-orange-100 border-l-4 border-orange-500 text-orange-700 p-4");
                content.AddAttribute(8, "role", "alert");
                // The message is emitted as HTML markup, not as escaped text.
                content.AddContent(9, BaseDomComponent.Html(PaymentCompletedMessage));
                content.CloseElement();
                return;
            }

            if (Input != null)
            {
                content.OpenComponent<FormValidations>(10);
                content.AddAttribute(11, "Model", Input.Form);
                content.AddAttribute(12, "class", "flex flex-col gap-4 ");
                content.AddAttribute(13, "ModelValidator", _validator);
                // OnValidSubmit fires only after _validator accepts Input.Form, and then it runs
                // the base SubmitCommand.
                content.AddAttribute(14, "OnValidSubmit", EventCallback.Factory.Create(this, async () => await SubmitCommand.ExecuteAsync()));
                content.AddAttribute(15, "ChildContent", new RenderFragment(BuildForm));
                content.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder form)
    {
        // While processing, a spinner overlay is drawn above the form, and the fields below it
        // still render.
        if (IsProcessing.Value)
        {
            form.OpenComponent<Overlay>(16);
            form.AddAttribute(17, "Visible", true);
            form.AddAttribute(18, "Absolute", true);
            form.AddAttribute(19, "LightBackground", true);
            form.AddAttribute(20, "ChildContent", new RenderFragment(overlay =>
            {
                overlay.OpenComponent<CircleFade>(21);
                overlay.AddAttribute(22, "Color", "primary");
                overlay.AddAttribute(23, "Size", "60px");
                overlay.AddAttribute(24, "Center", true);
                overlay.CloseComponent();
            }));
            form.CloseComponent();
        }

        form.OpenElement(25, "fieldset");
        form.AddAttribute(26, "class", "flex justify-between items-center space-x-8 gap-x-2");
        form.OpenElement(27, "div");
        form.AddAttribute(28, "class", "relative w-full");
        form.OpenElement(29, "div");
        form.AddAttribute(30, "class", "absolute flex border border-transparent rounded-full overflow-hidden left-1 top-0 h-full w-8");
        form.OpenElement(31, "div");
        form.AddAttribute(32, "class", "flex items-center justify-center text-gray-500 h-full w-full");
        form.OpenElement(33, "span");
        // The null-conditional leaves the currency label empty when no balance value is loaded.
        form.AddContent(34, AppStore.UserBalance.Value?.Currency);
        form.CloseElement();
        form.CloseElement();
        form.CloseElement();

        // Value, ValueChanged and ValueExpression make a two-way binding on Amount. The expression
        // lets validation messages attach to this field.
        form.OpenComponent<InputNumberOnInput>(36);
        form.AddAttribute(37, "class", "form-input w-full !pl-12 ");
        form.AddAttribute(38, "type", "number");
        form.AddAttribute(39, "min", Input.Limit.MinValue);
        form.AddAttribute(40, "max", Input.Limit.MaxValue);
        form.AddAttribute(41, "step", "1");
        form.AddAttribute(42, "placeholder", "Enter value...");
        form.AddAttribute(43, "Value", Input.Form.Amount);
        form.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Input.Form.Amount = value));
        form.AddAttribute(45, "ValueExpression", (Expression<Func<decimal?>>)(() => Input.Form.Amount));
        form.CloseComponent();
        form.CloseElement();

        form.OpenComponent<Image>(47);
        form.AddAttribute(48, "Src", PaymentMethod.Icon ?? "");
        form.AddAttribute(49, "Class", "w-24");
        form.AddAttribute(50, "Fluid", true);
        form.CloseComponent();
        form.CloseElement();

        form.OpenElement(52, "div");
        form.AddAttribute(53, "class", "flex justify-between");
        form.OpenElement(54, "span");
        form.AddAttribute(55, "class", "ml-2");
        // The localizer is keyed by the action's name, so each action needs a matching resource
        // entry.
        form.AddContent(56, L[Action.ToString()].Value);
        form.CloseElement();
        form.AddContent(57, " ");
        form.OpenElement(58, "div");
        form.OpenElement(59, "span");
        form.AddAttribute(60, "class", "mx-2");
        form.AddContent(61, L["Min."].Value);
        form.AddContent(62, " ");
        form.AddContent(63, Input.Limit.MinValue);
        form.CloseElement();
        form.AddContent(64, " ");
        form.OpenElement(65, "span");
        form.AddAttribute(66, "class", "ml-2");
        form.AddContent(67, L["Max."].Value);
        form.AddContent(68, " ");
        form.AddContent(69, Input.Limit.MaxValue);
        form.CloseElement();
        form.CloseElement();
        form.CloseElement();

        form.OpenElement(71, "div");
        form.AddAttribute(72, "class", "flex gap-2");
        // WhereIIf receives the Withdraw condition and a balance filter. Every amount is then kept
        // to the limits, so with limits 10 to 500 a help amount of 5 gets no button.
        var amounts = HelpAmounts
            .WhereIIf(Action == PaymentAction.Withdraw, w => w <= AppStore.UserBalance.Value.Balance.Value)
            .Where(w => w >= Input.Limit.MinValue && w <= Input.Limit.MaxValue);
        foreach (var item in amounts)
        {
            form.OpenElement(73, "button");
            form.AddAttribute(74, "type", "button");
            // foreach gives each iteration its own item, so every button's lambda selects its own
            // amount.
            form.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAmount(item)));
            // Only the button equal to the current Amount gets the filled primary style.
            form.AddAttribute(76, "class", " " + (Input.Form.Amount == item ? "bg-primary text-primary-text" : "btn-outline-primary") + " rounded-full w-12 h-12 mx-auto");
            // Keying by amount keeps each button's identity across re-renders, so amounts in the
            // list must be distinct.
            form.SetKey(item);
            form.AddContent(77, item);
            form.CloseElement();
        }
        form.CloseElement();

        form.OpenElement(79, "button");
        form.AddAttribute(80, "type", "submit");
        // CanExecute is evaluated at render time, so the disabled state changes only when the
        // component re-renders.
        form.AddAttribute(81, "disabled", !SubmitCommand.CanExecute());
        form.AddAttribute(82, "class", "btn btn-primary w-full mt-6");
        form.AddContent(83, L[Action.ToString()].Value);
        form.CloseElement();
    }
}
