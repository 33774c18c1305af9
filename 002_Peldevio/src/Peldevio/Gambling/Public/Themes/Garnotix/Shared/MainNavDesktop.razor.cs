/*
 * Drives the desktop main navigation: it keeps the displayed user balance in sync with the app
 * store, loads the main and "User" menus, and opens the sign-in, register and payment dialogs. The
 * balance subscription re-renders on each new value. Both menus are loaded at initialization and
 * reloaded whenever authentication changes. Logout signs out and then reloads the site at its
 * root.
 */
using Flurl;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Models;
using Peldevio.Gambling.Public.Themes.Garnotix.Pages.Auth;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Services;
using Tjt.AspNetCore.Components.Web;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.Payment.Gateway.WebAssembly;
using Microsoft.Extensions.DependencyInjection;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Shared;

public partial class MainNavDesktop
{
    private string _logo;

    [Inject]
    public IResizeListener Resize { get; set; }

    [Inject]
    protected IMenuManager MenuManager { get; set; }

    protected UserBalance UserBalance { get; set; }

    protected ApplicationMenu Menu { get; set; }

    protected ApplicationMenu ProfileMenu { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // StateHasChanged goes through InvokeAsync so that a value pushed from outside the render
        // context still re-renders safely. DisposeWith(this) ties the subscription to this
        // component.
        AppStore.UserBalance.Subscribe(s =>
            {
                UserBalance = s;
                InvokeAsync(StateHasChanged);
            })
            .DisposeWith(this);

        _logo = await SettingProvider.GetOrNullAsync("Logo");
        await LoadMenuAsync();

        await base.OnInitializedAsync();
    }

    private async Task LoadMenuAsync()
    {
        Menu = await MenuManager.GetMainMenuAsync();
        ProfileMenu = await MenuManager.GetAsync("User");
    }

    /// <summary>
    /// Both menus are reloaded before re-rendering so their items match the new sign-in state.
    /// </summary>
    protected override async Task AuthenticationChanged()
    {
        await LoadMenuAsync();
        await InvokeAsync(StateHasChanged);
    }


    private Task OpenLogin()
    {
        ModalService.Show<SignInView>();
        return Task.CompletedTask;
    }

    private Task OpenRegister()
    {
        ModalService.Show<RegisterDialog>();
        return Task.CompletedTask;
    }

    private async Task OpenDeposit()
    {
        // The dialog title is left empty, and the Action parameter tells the shared PaymentModal
        // whether to deposit or withdraw.
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters
        {
            ["Action"] = PaymentAction.Deposit
        });
    }

    private async Task OpenWithdraw()
    {
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters
        {
            ["Action"] = PaymentAction.Withdraw
        });
    }

    private async Task LogoutAsync()
    {
        try
        {
            var authService = NonScopedServices.GetService<IAuthService>();
            await authService.SignOutAsync();
            // The two true arguments force a full page load and replace the current history entry.
            Navigation.NavigateTo("/", true, true);
        }
        catch (Exception e)
        {
            // A failed sign-out is logged and swallowed, so the user stays on the current page.
            Logger.LogingException(e);
        }
    }
}
