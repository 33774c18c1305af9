/*
 * Dialog for choosing a payment method for a deposit or a withdrawal. Initialization reads the CDN
 * setting first, then loads the methods for the current action and prefixes each icon with the CDN
 * path. If loading fails, the list is left empty and an alert is shown. With nothing selected, the
 * body is a grid of buttons. A click checks withdrawal limits against the balance, resolves a view
 * type for the method, and sets `SelectedPayment`, which swaps the grid for that view with a Back
 * button; Back clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Payments.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Extensions;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Payments;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Payment.Gateway;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;

public class PaymentModal : ModalView
{
    [Inject] private IComponentMapper ComponentMapper { get; set; }

    /// <summary>
    /// Null means not loaded yet, which drives the loading indicator's initializing state; after a
    /// failed load it is an empty list.
    /// </summary>
    private List<PaymentGatewayMethod> Payments;

    protected string CdnUrl;
    [Parameter] public PaymentAction Action { get; set; }

    private PaymentGatewayMethod SelectedPayment { get; set; }
    private System.Type SelectedPaymentView { get; set; }

    protected override async Task OnInitAsync()
    {
        // This must run before `LoadAsync`, because the icon URLs are built from it. A null
        // setting concatenates as an empty string, which leaves icons as "/img/{icon}".
        CdnUrl = await SettingProvider.GetOrNullAsync("CdnUrl");

        await LoadAsync();
        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        try
        {
            var response = await Http
                .Request("payments/gateway")
                .AppendPathSegment(Action.ToString().ToLowerInvariant())
                .GetJsonAsync<PaymentMethodListDto>(HttpCompletionOption.ResponseContentRead, TokenSource.Token);
            
            foreach (var item in response.Payments)
            {
                // Rewrites each icon in place. With `CdnUrl` "C" and an icon of "visa.png", the
                // result is "C/img/visa.png".
                item.Icon = CdnUrl + "/img/" + item.Icon;
            }
            
            Payments = response.Payments;
        }
        catch (Exception exception)
        {
            // An empty list, rather than null, ends the initializing state so the dialog shows an
            // empty grid instead of loading forever.
            Payments = new List<PaymentGatewayMethod>();
            await AlertErrorAsync(exception);
        }
    }

    private async Task OpenPaymentAsync(PaymentGatewayMethod request)
    {
        // The match is by `Name` within the loaded list. When nothing matches, the null result is
        // later assigned to `SelectedPayment`, so the view stays on the grid.
        var selectedPaymentMethod = Payments.FirstOrDefault(w => w.Name == request.Name);

        // Only withdrawals are checked. With `MinValue` 20 and a balance of 15, a warning is shown
        // and the selection stays unchanged.
        if (Action == PaymentAction.Withdraw && selectedPaymentMethod != null && selectedPaymentMethod.Limit != null && selectedPaymentMethod.Limit.MinValue > AppStore.UserBalance.Value!.Balance.Value)
        {
            await NotificationService.Warn(Ls("ValidationResource", "InsufficientBalance"));
            return;
        }

        // The mapper is keyed by both method name and action, so one method can have different
        // deposit and withdrawal views; unmapped methods get `DefaultPaymentView`.
        SelectedPaymentView = ComponentMapper.GetPayment(request.Name, Action) ?? typeof(DefaultPaymentView);
        
        if(SelectedPaymentView is null)
            return;

        // Assigning this last flips the body to the detail view on the next render, after the view
        // type is already set.
        SelectedPayment = selectedPaymentMethod;
    }

    private void GoToPayments()
    {
        // Clearing the selection returns the body to the grid; `SelectedPaymentView` is replaced
        // on the next pick.
        SelectedPayment = null;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Dialog>(0);
        builder.AddAttribute(1, "Class", "relative overflow-y-auto");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenElement(3, "h4");
            title.AddAttribute(4, "class", "uppercase");
            // The title is the localized text for the action name, such as the entry for
            // "Deposit".
            title.AddContent(5, (string)L[Action.ToString()]);
            title.CloseElement();
        }));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<PageAlert>(7);
            content.AddAttribute(8, "Class", "my-2");
            content.CloseComponent();

            content.OpenComponent<LoadingIndicator>(10);
            content.AddAttribute(11, "FadeIn", true);
            content.AddAttribute(12, "Class", "min-h-[50vh] ");
            // This is true only until `LoadAsync` assigns a list, whether from the response or the
            // empty fallback.
            content.AddAttribute(13, "Initializing", Payments == null);
            content.AddAttribute(14, "Visible", IsLoading.Value);
            content.AddAttribute(15, "ChildContent", (RenderFragment)RenderBody);
            content.CloseComponent();
        }));
        builder.CloseComponent();

        void RenderBody(RenderTreeBuilder body)
        {
            // The grid needs a loaded list and no selection; the two branches below are exclusive
            // on `SelectedPayment`.
            if (SelectedPayment == null && Payments != null)
            {
                body.OpenElement(16, "div");
                body.AddAttribute(17, "class", "grid grid-cols-2 md:grid-cols-2 gap-2 mt-2 px-2 lg:px-6 lg:max-h-96");

                foreach (var payment in Payments)
                {
                    body.OpenElement(18, "button");
                    body.AddAttribute(19, "type", "button");
                    body.AddAttribute(20, "class", "relative h-32 rounded-lg bg-gray-700/30 md:h-48 flex flex-col items-center justify-around");
                    // A C# foreach gives each iteration its own `payment`, so every button opens
                    // its own method.
                    body.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPaymentAsync(payment)));
                    // Keying by `Name` keeps each button tied to its method across re-renders.
                    // Names must be unique in the list, because Blazor rejects duplicate keys
                    // among siblings.
                    body.SetKey(payment.Name);

                    body.OpenElement(22, "div");
                    body.AddAttribute(23, "class", "flex flex-col items-center justify-between p-2 absolute w-full h-full");

                    body.OpenComponent<Image>(24);
                    body.AddAttribute(25, "Src", payment.Icon ?? "");
                    body.AddAttribute(26, "Class", "my-auto !max-w-3xs lg:!max-w-full");
                    body.AddAttribute(27, "Fluid", true);
                    body.CloseComponent();

                    body.OpenElement(29, "div");
                    body.AddAttribute(30, "class", "flex flex-wrap justify-between text-nowrap text-xs lg:text-base");

                    body.OpenElement(31, "span");
                    body.AddAttribute(32, "class", "truncate-clamp text-xs lg:text-lg text-primary");
                    body.AddAttribute(33, "style", "--max-lines: 1");
                    body.AddContent(34, payment.Title);
                    body.CloseElement();

                    // The Min and Max rows appear only for methods that carry a limit, in the
                    // limit's currency.
                    if (payment.Limit != null)
                    {
                        body.OpenElement(35, "div");
                        body.AddAttribute(36, "class", "normal-case w-full text-left lg:w-auto");
                        body.OpenElement(37, "span");
                        body.AddContent(38, (string)L["Min."]);
                        body.CloseElement();
                        body.AddContent(39, " ");
                        body.OpenElement(40, "span");
                        body.AddContent(41, payment.Limit.Currency);
                        body.AddContent(42, " ");
                        body.AddContent(43, payment.Limit.MinValue);
                        body.CloseElement();
                        body.CloseElement();

                        body.OpenElement(45, "div");
                        body.AddAttribute(46, "class", "normal-case w-full text-left lg:w-auto");
                        body.OpenElement(47, "span");
                        body.AddContent(48, (string)L["Max."]);
                        body.CloseElement();
                        body.AddContent(49, " ");
                        body.OpenElement(50, "span");
                        body.AddContent(51, payment.Limit.Currency);
                        body.AddContent(52, " ");
                        body.AddContent(53, payment.Limit.MaxValue);
                        body.CloseElement();
                        body.CloseElement();
                    }

                    // These three closes end, in order, the text row, the absolute overlay div and
                    // the button opened for this method.
                    body.CloseElement();
                    body.CloseElement();
                    body.CloseElement();
                }

                body.CloseElement();
            }

            if (SelectedPayment != null)
            {
                body.OpenElement(54, "div");
                body.AddAttribute(55, "class", "flex flex-col h-full px-2 lg:px-6");

                body.OpenElement(56, "div");
                body.AddAttribute(57, "class", "my-2 mb-8 flex justify-between items-center");

                body.OpenElement(58, "button");
                body.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToPayments));
                body.AddAttribute(60, "type", "button");
                body.AddAttribute(61, "class", "flex items-center gap-x-2");

                body.OpenElement(62, "div");
                body.AddAttribute(63, "class", "border-white/25 border rounded-full w-8 h-8 flex items-center justify-center");
                body.OpenComponent<Icon>(64);
                body.AddAttribute(65, "Path", "fa-solid fa-chevron-left");
                body.CloseComponent();
                body.CloseElement();

                body.OpenElement(67, "span");
                body.AddContent(68, (string)L["Back"]);
                body.CloseElement();
                body.CloseElement();

                body.OpenElement(70, "span");
                body.AddAttribute(71, "class", "text-primary");
                body.AddContent(72, SelectedPayment.Title);
                body.CloseElement();
                body.CloseElement();

                body.OpenElement(74, "div");
                body.AddAttribute(75, "class", "relative h-full py-8");
                // The resolved view receives `PaymentMethod` and `Action` by name, so any mapped
                // view type has to declare parameters with those names.
                body.OpenComponent<DynamicComponent>(76);
                body.AddAttribute(77, "Type", SelectedPaymentView);
                body.AddAttribute(78, "Parameters", new Dictionary<string, object>
                {
                    ["PaymentMethod"] = SelectedPayment,
                    ["Action"] = Action
                });
                body.CloseComponent();
                body.CloseElement();

                body.CloseElement();
            }
        }
    }
}
