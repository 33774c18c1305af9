/*
 * Footer component that loads the main menu from the menu manager during initialization and again
 * whenever authentication changes, re-rendering afterward. It closes any open submenu on each
 * navigation and re-renders when the store's menu emits. It also opens the sign-in and
 * registration modals. Base initialization runs before the subscriptions and the first menu load.
 */
using System.Reactive.Disposables;
using Tjt.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Options;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Shared;

public partial class MainFooter : BaseTemplateView
{
    private readonly CompositeDisposable _disposable = new();

    [Inject]
    protected IMenuManager MenuManager { get; set; } = null!;

    [Inject]
    protected Peldevio.Gambling.Public.Themes.Basic.Helpers.UrlHelper UrlHelper { get; set; } = null!;

    private ApplicationMenu Menu { get; set; } = null!;

    private bool SubMenuOpened { get; set; }

    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();

        Navigation.Location.Subscribe(e =>
        {
            // Each location change resets the submenu to closed so it does not stay open on the
            // new page.
            SubMenuOpened = false;
            StateHasChanged();
        }).DisposeWith(this);

        AppStore.Menu.Subscribe(s =>
        {
            // Only re-renders; Menu is not reloaded here and keeps the value from the last
            // LoadMenuAsync.
            InvokeStateHasChanged();
        }).DisposeWith(this);

        await LoadMenuAsync();
    }

    private async Task LoadMenuAsync()
    {
        Menu = await MenuManager.GetMainMenuAsync();
    }

    private void OpenLogin()
    {
        ModalService.Show<SignInView>();
    }

    private void OpenRegister()
    {
        ModalService.Show<RegisterView>();
    }

    protected override async Task AuthenticationChanged()
    {
        await LoadMenuAsync();
        // Renders only after the new menu has been assigned, so the footer shows the reloaded
        // menu.
        await InvokeAsync(StateHasChanged);
    }

    protected override void Dispose(bool disposing)
    {
        _disposable.Dispose();
        base.Dispose(disposing);
    }
}
