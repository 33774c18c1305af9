/*
 * Renders the change-password page on top of BaseChangePasswordPage, which supplies
 * ChangePasswordInput, ChangePasswordCommand, CurrentMenu and L. A header shows the current menu's
 * icon and display name. Below it, a FormValidations form binds the current, new and repeated
 * passwords through RenderPasswordField, and runs ChangePasswordCommand only when the form submits
 * valid.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile;

/// <summary>
/// Change password page: the current password, the new one and its repetition, then save.
/// </summary>
[Route("/profile/change-password")]
public class ChangePasswordPage : BaseChangePasswordPage
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container p-4 xl:px-6 xl:mt-24 min-h-half relative");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "flex justify-center items-center");
        builder.OpenComponent<CircleIcon>(4);
        // With no current menu, both the icon here and the heading below receive null.
        builder.AddAttribute(5, "Icon", CurrentMenu?.Icon.AsT0);
        builder.AddAttribute(6, "Size", GamingIconSize.W10xH10);
        builder.CloseComponent();
        builder.OpenElement(7, "h4");
        builder.AddAttribute(8, "class", "text-center my-6");
        builder.AddContent(9, CurrentMenu?.DisplayName);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<FormValidations>(10);
        builder.AddAttribute(11, "Model", ChangePasswordInput);
        builder.AddAttribute(12, "class", "flex flex-col gap-4 mx-auto max-w-sm");
        // The command runs only through OnValidSubmit, so it is reached after every field's
        // validation has passed.
        builder.AddAttribute(13, "OnValidSubmit", EventCallback.Factory.Create(this, () => ChangePasswordCommand.ExecuteAsync()));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(form =>
        {
            // The numbers 15, 16 and 17 are not sequence numbers but key values. Inside
            // RenderPasswordField the sequences restart at 0 for each call, and the distinct keys
            // let the diff match each fieldset to its own previous instance. The label string
            // doubles as the key looked up in L.
            RenderPasswordField(form, 15, "CurrentPassword", () => ChangePasswordInput.CurrentPassword, v => ChangePasswordInput.CurrentPassword = v);
            RenderPasswordField(form, 16, "NewPassword", () => ChangePasswordInput.Password, v => ChangePasswordInput.Password = v);
            RenderPasswordField(form, 17, "NewPasswordConfirm", () => ChangePasswordInput.RePassword, v => ChangePasswordInput.RePassword = v);
            form.OpenElement(18, "button");
            form.AddAttribute(19, "type", "submit");
            form.AddAttribute(20, "class", "btn btn-primary w-full");
            // CanExecute is checked on every render, so the button's disabled state follows the
            // command as the form re-renders.
            form.AddAttribute(21, "disabled", !ChangePasswordCommand.CanExecute());
            form.AddContent(22, L["Save"]);
            form.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// One labelled password input with its validation message.
    /// </summary>
    private void RenderPasswordField(RenderTreeBuilder builder, int key, string label, System.Linq.Expressions.Expression<Func<string>> field, Action<string> set)
    {
        builder.OpenElement(0, "fieldset");
        builder.SetKey(key);
        builder.OpenElement(1, "label");
        builder.AddAttribute(2, "class", "form-label dark-text");
        builder.AddContent(3, L[label]);
        builder.CloseElement();
        builder.OpenComponent<InputText>(4);
        builder.AddAttribute(5, "type", "password");
        builder.AddAttribute(6, "class", "form-input w-full");
        // The compiled expression reads the field's current value for display. The uncompiled
        // expression itself goes to ValueExpression and For, because Blazor uses it to identify
        // the field whose validation state and messages belong to this input.
        builder.AddAttribute(7, "Value", field.Compile()());
        // When the input's value changes, the callback passes the new string to set, which writes
        // it into ChangePasswordInput.
        builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create(this, set));
        builder.AddAttribute(9, "ValueExpression", field);
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(10);
        builder.AddAttribute(11, "For", field);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
