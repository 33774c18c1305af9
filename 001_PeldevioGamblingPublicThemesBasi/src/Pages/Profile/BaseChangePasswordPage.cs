/*
 * Base for the change-password page: a reactive command posts ChangePasswordInput to the server
 * and reports success through NotificationService.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Authorization;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;

[Authorize]
public abstract class BaseChangePasswordPage : BasePage
{
    protected ChangePasswordDto ChangePasswordInput { get; } = new();
    protected readonly AsyncReactiveCommand ChangePasswordCommand;

    public BaseChangePasswordPage()
    {
        ChangePasswordCommand = new AsyncReactiveCommand()
            .WithSubscribe(async () => await OnSubmit())
            .DisposeWith(this);
    }

    protected async Task OnSubmit()
    {
        try
        {
            var result = await Http
                .Request("customers/change-password")
                .PostJsonAsync(ChangePasswordInput).ReceiveJson<bool>();

            // The server answers with a bool; false produces neither a message nor an error.
            if (result)
            {
                await NotificationService.Success("Successfully updated password");
            }
        }
        catch (Exception e)
        {
            await HandleErrorAsync(e);
        }
        finally
        {
            // Runs after success, after a false result and after a failure, so all three password
            // fields are always cleared once a submit ends.
            ChangePasswordInput.Password = ChangePasswordInput.RePassword =
                ChangePasswordInput.CurrentPassword = string.Empty;
        }
    }
}
