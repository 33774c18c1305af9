/*
 * Runs the sign-in dialog. The submit command calls OnSubmit, which sends the bound LoginInput and
 * any returnUrl query parameter to the auth service. Depending on the result, it opens an SMS
 * verification dialog, navigates and closes, or reports an invalid login. Any error is shown as an
 * alert, and the password is cleared afterwards in every case.
 */
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Services;
using Reactive.Bindings;
using Tjt.AspNetCore.Components.Web.Navigation.Urls;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.ExceptionHandling;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Extensions;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

public partial class SignInView
{
    protected readonly AsyncReactiveCommand LoginCommand;

    public SignInView()
    {
        // Each command execution runs OnSubmit with the shared TokenSource token. The command is
        // disposed together with this component.
        LoginCommand = new AsyncReactiveCommand()
            .WithSubscribe(async () => await OnSubmit(TokenSource.Token))
            .DisposeWith(this);
    }

    [Inject] protected IMenuManager MenuManager { get; set; } = null!;
    [Inject] protected IAuthService AuthService { get; set; } = null!;
    [Inject] protected IAppUrlProvider AppUrlProvider { get; set; } = null!;

    protected LoginDto LoginInput { get; } = new(string.Empty, string.Empty, false);

    protected override async Task OpenRegister()
    {
        // This dialog is dismissed before the register dialog is shown, so only one modal is open
        // at a time.
        await Dialog.DismissAsync();

        ModalService.Show<RegisterView>("", new DialogOptions()
        {
            TransitionEnter = ""
        });
    }

    protected async Task OpenForgotPassword()
    {
        await Dialog.DismissAsync();

        ModalService.Show<ForgotPasswordView>("", new DialogOptions()
        {
            TransitionEnter = ""
        });
    }

    protected async Task OnSubmit(CancellationToken cancellationToken)
    {
        try
        {
            // If the query has no returnUrl, null is passed on to SignInAsync.
            Navigation.CurrentUrl.QueryParams.TryGetFirst("returnUrl", out var returnUrl);

            var result =
                await AuthService.SignInAsync(LoginInput, returnUrl?.ToString(), cancellationToken);

            if (result.RequiresVerification)
            {
                //Hide login modal and open verification modal
                await Dialog.DismissAsync();
                // The credentials are handed to the verification dialog as parameters before the
                // finally block clears the password.
                ModalService.Show<TwoFactorPhoneConfirmationDialog>(L["SMS Verification"], new DialogParameters()
                {
                    { nameof(TwoFactorPhoneConfirmationDialog.Password), LoginInput.Password },
                    { nameof(TwoFactorPhoneConfirmationDialog.UserNameOrEmailAddress), LoginInput.UserNameOrEmailAddress }
                }, new DialogOptions()
                {
                    TransitionEnter = "",
                    MaxWidth = "md"
                });
            }
            else if (!string.IsNullOrEmpty(result?.AccessToken))
            {
                // For example, a root of "/app" becomes "/app/" when no menu item matches the
                // returned URL.
                var item = await MenuManager.GetMenuItemByUrlAsync(result.ReturnUrl);

                if (item is not null)
                    Navigation.NavigateTo(item.Url);
                else
                    Navigation.NavigateTo(AppUrlProvider.GetRootUrl().EnsureEndsWith('/'));

                await (Dialog?.CloseAsync());
            }
            else
            {
                // This is caught by the handler below, so an invalid login is reported through the
                // same alert as any other failure.
                throw new UserFriendlyException("Invalid Login");
            }
        }
        catch (Exception exception)
        {
            await AlertErrorAsync(exception);
        }
        finally
        {
            // Runs after success, verification or failure, so the password never stays in the
            // bound input model.
            LoginInput.Password = string.Empty;
        }
    }
}
