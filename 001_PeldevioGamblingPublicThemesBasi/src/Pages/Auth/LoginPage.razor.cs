/*
 * Renders the anonymous login form at /auth/login and signs the user in when it is submitted. The
 * form's valid-submit callback runs LoginCommand, whose subscription calls OnSubmit with the
 * page's token. OnSubmit passes the bound LoginInput and any returnUrl query value to
 * AuthService.SignInAsync. If the result needs verification, an SMS dialog opens with the typed
 * credentials. Otherwise a non-empty access token is required, and the browser goes to the menu
 * item matching the returned URL, or else to the app root. Failures become alerts, and the
 * password is cleared after every attempt.
 */
#nullable disable

using System;
using System.ComponentModel.DataAnnotations;
using System.Extensions;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Peldevio.Gambling.Services;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.ExceptionHandling;
using Reactive.Bindings;
using System.Net.Http;
using Peldevio.Gambling.Customers.Dtos;
using System.Threading;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Shared;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

[AllowAnonymous]
[Route("/auth/login")]
public class LoginPage : BasePage
{
    /// <summary>
    /// Wraps OnSubmit so the button can ask CanExecute. An AsyncReactiveCommand reports false while
    /// a run is in progress, which keeps a second sign-in from starting at the same time.
    /// </summary>
    protected readonly AsyncReactiveCommand LoginCommand;

    public LoginPage() {
        LoginCommand = new AsyncReactiveCommand()
            .WithSubscribe(
                async () => {
                    // Passes the page's TokenSource token, so cancelling that source also cancels
                    // a sign-in that is still in flight.
                    await OnSubmit(TokenSource.Token);
                }).DisposeWith(this);
    }

    [Inject]
    protected IAuthService AuthService { get; set; } = null!;

    [Required] private string Code { get; set; } = null!;

    /// <summary>
    /// The form model: the inputs write into it through ValueChanged, and OnSubmit reads it.
    /// </summary>
    protected LoginDto LoginInput { get; } = new(string.Empty, string.Empty, false);

    protected async Task OnSubmit(CancellationToken cancellationToken) {
        try {
            // When the query has no returnUrl, returnUrl stays null, so null is passed to
            // SignInAsync rather than an empty string.
            Navigation.CurrentUrl.QueryParams.TryGetFirst("returnUrl", out var returnUrl);
            var resultDto =
                await AuthService.SignInAsync(LoginInput, returnUrl?.ToString(), cancellationToken);
        
            // Returns here without navigating. The dialog is given the password string as a
            // parameter, so clearing LoginInput.Password in finally does not change the value the
            // dialog holds.
            if (resultDto.RequiresVerification) {
                ModalService.Show<TwoFactorPhoneConfirmationDialog>(
                    L["SMS Verification"],
                    new DialogParameters {
                        { "Password", LoginInput.Password },
                        { "UserNameOrEmailAddress", LoginInput.UserNameOrEmailAddress },
                    }, new DialogOptions {
                        TransitionEnter = "",
                        MaxWidth = "md"
                    });
                return;
            }

            // A null result or an empty token counts as a failed login. The exception is caught
            // below and shown through AlertErrorAsync.
            if (string.IsNullOrEmpty(resultDto?.AccessToken))
                throw new UserFriendlyException("Invalid Login");

            // Resolves the returned URL against the menu. When nothing matches, it falls back to
            // the root URL, and EnsureEndsWith adds a trailing slash only if one is missing.
            var menuItem = await MenuManager.GetMenuItemByUrlAsync(resultDto.ReturnUrl);

            if (menuItem != null)
                Navigation.NavigateTo(menuItem.Url, false, false);
            else {
                Navigation.NavigateTo(AppUrlProvider.GetRootUrl().EnsureEndsWith('/'), false, false);
            }
        }
        catch (Exception exception) {
            await AlertErrorAsync(exception);
        }
        finally {
            // Runs after success, verification and failure alike, so the bound password is empty
            // on the next render.
            LoginInput.Password = string.Empty;
        }
    }

    /// <summary>
    /// Builds the markup by hand. The integer sequence numbers identify each frame for Blazor's
    /// diffing, so each must stay fixed for its position in the source, and any new element needs
    /// its own new numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "md:mx-auto w-full mt-16 max-w-sm py-8");

        builder.OpenElement(2, "h3");
        builder.AddAttribute(3, "class", "mb-8 font-heading text-white font-bold text-center");
        builder.AddContent(4, (string)L["Login"]);
        builder.CloseElement();
        builder.AddMarkupContent(5, "\r\n\r\n    ");

        builder.OpenComponent<EditForm>(6);
        builder.AddAttribute(7, "Model", LoginInput);
        builder.AddAttribute(8, "class", "flex flex-col gap-3");
        // OnValidSubmit fires only after validation passes. It goes through LoginCommand rather
        // than OnSubmit, so the command's running state can gate the button.
        builder.AddAttribute(9, "OnValidSubmit",
            EventCallback.Factory.Create<EditContext>(this, async () => await LoginCommand.ExecuteAsync()));
        builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => {
            // Attaches validation to the form's EditContext; the ValidationMessage components
            // below show its messages for each field.
            formBuilder.OpenComponent<FluentValidationValidator>(11);
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(12, "\r\n        ");
            formBuilder.OpenComponent<PageAlert>(13);
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(14, "\r\n\r\n        ");

            formBuilder.OpenElement(15, "fieldset");
            formBuilder.OpenElement(16, "div");
            formBuilder.AddAttribute(17, "class", "relative");
            formBuilder.OpenComponent<InputText>(18);
            formBuilder.AddAttribute(19, "type", "text");
            formBuilder.AddAttribute(20, "tabindex", "1");
            formBuilder.AddAttribute(21, "class", "form-input");
            formBuilder.AddAttribute(22, "placeholder", (string)L["UserNameOrEmail"]);
            // Value, ValueChanged and ValueExpression together do by hand what @bind-Value would
            // do.
            formBuilder.AddAttribute(23, "Value", LoginInput.UserNameOrEmailAddress);
            formBuilder.AddAttribute(24, "ValueChanged",
                EventCallback.Factory.Create<string>(this, (Action<string>)(value => LoginInput.UserNameOrEmailAddress = value)));
            // ValueExpression tells the EditContext which field this input edits, so validation
            // and ValidationMessage can find its messages.
            formBuilder.AddAttribute(25, "ValueExpression",
                (Expression<Func<string>>)(() => LoginInput.UserNameOrEmailAddress));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(26, "\r\n                ");
            formBuilder.OpenComponent<ValidationMessage<string>>(27);
            formBuilder.AddAttribute(28, "For", (Expression<Func<string>>)(() => LoginInput.UserNameOrEmailAddress));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(29, "\r\n\r\n        ");

            formBuilder.OpenElement(30, "fieldset");
            formBuilder.OpenElement(31, "div");
            formBuilder.AddAttribute(32, "class", "relative");
            formBuilder.OpenComponent<InputText>(33);
            formBuilder.AddAttribute(34, "id", "Password");
            formBuilder.AddAttribute(35, "tabindex", "2");
            formBuilder.AddAttribute(36, "type", "password");
            formBuilder.AddAttribute(37, "class", "form-input");
            formBuilder.AddAttribute(38, "placeholder", (string)L["Password"]);
            formBuilder.AddAttribute(39, "Value", LoginInput.Password);
            formBuilder.AddAttribute(40, "ValueChanged",
                EventCallback.Factory.Create<string>(this, (Action<string>)(value => LoginInput.Password = value)));
            formBuilder.AddAttribute(41, "ValueExpression",
                (Expression<Func<string>>)(() => LoginInput.Password));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(42, "\r\n                ");
            formBuilder.OpenComponent<ValidationMessage<string>>(43);
            formBuilder.AddAttribute(44, "For", (Expression<Func<string>>)(() => LoginInput.Password));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(45, "\r\n\r\n        ");

            formBuilder.OpenElement(46, "div");
            formBuilder.AddAttribute(47, "class", "grid gap-2 mt-4");
            formBuilder.OpenElement(48, "button");
            formBuilder.AddAttribute(49, "class", "btn btn-primary w-full");
            // Recomputed on every render, so the button is disabled while LoginCommand is running.
            // It has no type attribute, so inside the form it acts as the submit button.
            formBuilder.AddAttribute(50, "disabled", !LoginCommand.CanExecute());
            formBuilder.AddContent(51, (string)L["Login"]);
            formBuilder.CloseElement();
            formBuilder.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
