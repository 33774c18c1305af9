/*
 * Shared component base that lazily resolves the dialog service and app store and wraps common
 * user actions. These are opening the sign-in or registration dialog, showing any dialog and
 * awaiting its result, and navigating with a login prompt for profile URLs. UserIsActive reads a
 * flag from local storage.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public abstract class GamblingComponent : BaseDomComponent
{
    private IDialogService _modalService;
    private IAppStore _appStore;

    protected IDialogService ModalService => LazyGetNonScopedRequiredService<IDialogService>(ref _modalService);

    protected IAppStore AppStore => LazyGetNonScopedRequiredService<IAppStore>(ref _appStore);

    protected virtual async Task OpenLogin()
    {
        await Task.CompletedTask;

        // The Show result is not awaited, so this task ends as soon as Show returns.
        ModalService.Show<SignInView>();
    }

    protected virtual async Task OpenRegister()
    {
        await Task.CompletedTask;

        ModalService.Show<RegisterView>();
    }
    
    protected Task<IDialogReference> ShowDialogAsync<TComponent>() where TComponent : ComponentBase
    {
        return ShowDialogAsync<TComponent>(string.Empty);
    }

    protected Task<IDialogReference> ShowDialogAsync<TComponent>(string title) where TComponent : ComponentBase
    {
        return ShowDialogAsync<TComponent>(title, new DialogParameters(), new DialogOptions());
    }

    protected async Task<IDialogReference> ShowDialogAsync<TComponent>(string title, DialogParameters? parameters = null, DialogOptions? options = null) where TComponent : ComponentBase
    {
        var modalRes = await ModalService.Show<TComponent>(title, parameters, options).Result;

        return modalRes.Reference;
    }
    
    // Navigation
    protected virtual async Task NavigateTo(string url)
    {
        // This is a case-sensitive substring test: "/profile/bets" requested by a signed-out user
        // opens login and skips navigation, and a null url throws here.
        if (url.Contains("profile") && !CurrentUser.IsAuthenticated)
        {
            await OpenLogin();

            return;
        }

        Navigation.NavigateTo(url);
    }

    public async Task<bool> UserIsActive()
    {
        // Returns true only when the stored value is exactly "1", and any other stored value
        // yields false.
        return await TjtState.GetLocalStorageAsync("BettingEnabled") == "1";
    }
}
