/*
 * Requests a password-reset link. ResetPasswordCommand runs OnSubmit, which posts the email held
 * in ForgotPasswordInput and shows a five-second notification if the call does not throw; failures
 * are routed to HandleErrorAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

[AllowAnonymous]
public partial class ForgotPasswordView : ModalView
{
    /// <summary>
    /// The instance is never replaced, only its Email changes, and that starts empty.
    /// </summary>
    protected SendPasswordResetCodeDto ForgotPasswordInput { get; } =
        new SendPasswordResetCodeDto(String.Empty);

    protected readonly AsyncReactiveCommand ResetPasswordCommand;

    public ForgotPasswordView()
    {
        ResetPasswordCommand = new AsyncReactiveCommand()
            .WithSubscribe(async () => await OnSubmit(TokenSource.Token))
            .DisposeWith(this);
    }

    async Task OnSubmit(CancellationToken cancellationToken)
    {
        try
        {
            await Http.Request("api/auth/send-password-reset-link")
                .PostJsonAsync(ForgotPasswordInput, cancellationToken: cancellationToken)
                .ReceiveJson<OperationResult<bool>>();

            await NotificationService.Success(L["SendPasswordResetLink_Information"].ToString(), default,
                option => option.Duration = TimeSpan.FromSeconds(5));
        }
        catch (Exception ex)
        {
            await this.HandleErrorAsync(ex);
        }
        finally
        {
            // Runs on success and failure alike, so the field is cleared even after a failed
            // request and the user must type the address again.
            ForgotPasswordInput.Email = String.Empty;
        }
    }
}
