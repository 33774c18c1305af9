/*
 * Template base built on the authentication-state component that lazily resolves the dialog
 * service and app store and offers dialog and navigation helpers. The ShowDialogAsync overloads
 * all lead into the three-argument form, which awaits the dialog's Result and hands back its
 * reference.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public abstract class BaseTemplateView : BaseAuthenticationStateChangedComponent
{
    private IDialogService _modalService;
    private IAppStore _appStore;

    protected IDialogService ModalService => LazyGetNonScopedRequiredService<IDialogService>(ref _modalService);

    protected IAppStore AppStore => LazyGetNonScopedRequiredService<IAppStore>(ref _appStore);

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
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
        // Awaiting Result means the returned task finishes only when that result task does, not
        // when the dialog is merely shown.
        var modalRes = await ModalService.Show<TComponent>(title, parameters, options).Result;

        return modalRes.Reference;
    }

    protected virtual Task NavigateTo(string url)
    {
        // Unlike GamblingComponent.NavigateTo, no authentication check is made here, and the URL
        // goes straight to the navigation manager.
        Navigation.NavigateTo(url);
        
        return Task.CompletedTask;
    }
}
