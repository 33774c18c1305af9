/*
 * Modal dialog that asks for a verification code for a given phone number and confirms it with the
 * server. The opener passes PhoneNumber as a parameter, and the dialog reaches its host through
 * the cascading DialogInstance. The component itself is the EditForm model, so
 * DataAnnotationsValidator checks Code against its [Required] attribute. Clicking Verify validates
 * the form and then posts the code and number. On success the dialog closes with true, which the
 * opener treats as a confirmed phone. Errors are shown as alerts and the dialog stays open.
 */
using System.Extensions;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Services;
using Reactive.Bindings;
using System.ComponentModel.DataAnnotations;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;

public class TwoFactorConfirmationDialog : BaseComponent
{
    [CascadingParameter]
    public DialogInstance Dialog { set; get; }
    [Parameter]
    public string PhoneNumber { set; get; }

    [Required]
    public string Code { set; get; }

    protected AsyncReactiveCommand CheckPhoneCommand;

    public TwoFactorConfirmationDialog()
    {
        CheckPhoneCommand = new AsyncReactiveCommand()
            .WithSubscribe(CheckPhoneNumberAsync)
            .DisposeWith(this);
    }

    /// <summary>
    /// The sequence numbers in each builder call mark render-tree positions that Blazor compares
    /// between renders, so each call site needs a constant, unique number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Dialog>(0);
        __builder.AddAttribute(1, "Class", "p-8");
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<EditForm>(3);
            // With this instance as the model, validation messages are tracked against this
            // component's Code property.
            __builder2.AddAttribute(4, "Model", this);
            __builder2.AddAttribute(5, "class", "grid gap-16");
            __builder2.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)((context) => (__builder3) => {
                __builder3.OpenComponent<DataAnnotationsValidator>(7);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(8, "\r\n      \r\n        ");
                __builder3.OpenComponent<PageAlert>(9);
                __builder3.AddAttribute(10, "class", "py-2");
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(11, "\r\n\r\n        ");
                __builder3.OpenElement(12, "fieldset");
                __builder3.OpenElement(13, "label");
                __builder3.AddAttribute(14, "class", "form-label");
                __builder3.AddContent(15, L["Code"]);
                __builder3.CloseElement();
                __builder3.AddMarkupContent(16, "\r\n\r\n            ");
                __builder3.OpenElement(17, "div");
                __builder3.AddAttribute(18, "class", "relative");
                __builder3.OpenComponent<InputText>(19);
                __builder3.AddAttribute(20, "class", "form-input");
                // Value, ValueChanged and ValueExpression together form the two-way binding:
                // ValueChanged writes typed text back to Code, and ValueExpression lets validation
                // identify the Code field.
                __builder3.AddAttribute(21, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Code));
                __builder3.AddAttribute(22, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Code = __value, Code))));
                __builder3.AddAttribute(23, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => Code));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(24, "\r\n                ");
                __builder3.OpenComponent<ValidationMessage<string>>(25);
                // Shows the [Required] message for Code when validation fails.
                __builder3.AddAttribute(26, "For", (Expression<Func<string>>)(() => Code));
                __builder3.CloseComponent();
                __builder3.CloseElement();
                __builder3.CloseElement();
                __builder3.AddMarkupContent(27, "\r\n\r\n        ");
                __builder3.OpenComponent<Button>(28);
                // The button calls the check directly, not through the form submit, so it validates
                // the form first and an empty Code is not posted.
                __builder3.AddAttribute(29, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                     async () => { if (context.Validate()) await CheckPhoneNumberAsync(); }
                )));
                __builder3.AddAttribute(30, "Class", "btn btn-primary grid justify-center w-full");
                __builder3.AddAttribute(31, "ChildContent", (RenderFragment)((__builder4) => {
                    __builder4.AddContent(32, L["Verify"]);
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }

    private async Task CheckPhoneNumberAsync()
    {
        try
        {
            // Code is appended first and PhoneNumber second, so the server receives them as two
            // path segments in that order.
            await Http.Request("customers/verify-phone").AppendPathSegments(Code, PhoneNumber)
                .PostJsonAsync(new { }, cancellationToken: TokenSource.Token)
                .ReceiveString();

            // Closing with true is the success signal, because the opener reloads only when the
            // result data is non-null.
            await Dialog.CloseAsync(true);
        }
        catch (Exception e)
        {
            // On failure the dialog stays open, so the user can retry with another code.
            await AlertErrorAsync(e);
        }
    }
}
