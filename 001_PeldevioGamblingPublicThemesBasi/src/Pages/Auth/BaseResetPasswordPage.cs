/*
 * Resets a password from a link: UserId and ResetToken from the query string go into the input DTO
 * at initialisation, and ResetPasswordCommand runs OnSubmit with the page's cancellation token. A
 * request that completes without an exception shows a success notification, waits one second and
 * then navigates to the site root.
 */
using System;
using System.Extensions;
using System.Threading;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

[AllowAnonymous]
public class BaseResetPasswordPage : BasePage
{
    [Parameter] [SupplyParameterFromQuery]
    public Guid? UserId { get; set; }

    [Parameter] [SupplyParameterFromQuery] public string? ResetToken { get; set; }

    protected ResetPasswordDto ResetPasswordInput { get; set; } = default!;

    protected readonly AsyncReactiveCommand ResetPasswordCommand;

    public BaseResetPasswordPage()
    {
        ResetPasswordCommand = new AsyncReactiveCommand()
            .WithSubscribe(async () => await OnSubmit(TokenSource.Token))
            .DisposeWith(this);
    }

    protected override void OnInitialized()
    {
        ResetPasswordInput = new ResetPasswordDto(UserId, ResetToken);
    }

    async Task OnSubmit(CancellationToken cancellationToken)
    {
        try
        {
            await Http.Request("api/auth/reset-password")
                .PostJsonAsync(ResetPasswordInput, cancellationToken: cancellationToken)
                .ReceiveJson<OperationResult<bool>>();


            await NotificationService.Success(L["YourPasswordIsSuccessfullyReset"].ToString());

            // Cancelling the token during this pause throws, so navigation is skipped and the
            // exception goes to HandleErrorAsync.
            await Task.Delay(1000, cancellationToken);
            // EnsureEndsWith guarantees a trailing slash, so a root of "/app" becomes "/app/"
            // while "/app/" stays as it is.
            Navigation.NavigateTo(AppUrlProvider.GetRootUrl().EnsureEndsWith('/'), false);
        }
        catch (Exception ex)
        {
            await this.HandleErrorAsync(ex);
        }
    }
}
