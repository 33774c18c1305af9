/*
 * Base for routed pages: on initialization it switches the footer on, runs the entity-action hook,
 * then stores the menu item for the current URL path in CurrentMenu. After the first render it
 * forwards each authentication change to the AuthenticationChanged hook and unsubscribes on
 * dispose. SetPageEntityActions lets subclasses rerun the entity-action hook when the current page
 * changes.
 */
using System.Extensions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;
using Peldevio.Gambling.Public.Themes.Basic.Services;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.Components.Web.Extensibility.EntityActions;
using Tjt.AspNetCore.Components.Web.Navigation.Urls;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public abstract class BasePage : GamblingComponent
{
    private IAppUrlProvider _appUrlProvider;
    private IMenuManager _menuManager;

    [Inject]
    protected AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    
    [Inject]
    protected PersistentComponentState ApplicationState { get; set; }

    [Inject]
    protected IContentLoader PageLoader { get; set; }
    
    [Inject]
    protected IAppStore ContentStore { get; set; }
    
    [Inject]
    protected Helpers.UrlHelper UrlHelper { get; set; }
    
    protected IAppUrlProvider AppUrlProvider => LazyGetNonScopedRequiredService<IAppUrlProvider>(ref _appUrlProvider);
    
    protected IMenuManager MenuManager => LazyGetNonScopedRequiredService<IMenuManager>(ref _menuManager);

    protected virtual Task AuthenticationChanged()
    {
        return Task.CompletedTask;
    }
    
    protected ApplicationMenuItem CurrentMenu { get; set; }
    
    protected bool NotFound { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // Subscribing only on the first render adds the handler once, and Dispose removes it, so
        // the provider keeps no reference to a disposed page.
        if (firstRender)
        {
            AuthenticationStateProvider.AuthenticationStateChanged += AuthenticationStateChanged;
        }
    }

    private async void AuthenticationStateChanged(Task<AuthenticationState> task)
    {
        // The event hands over the pending state, and awaiting it first means
        // AuthenticationChanged runs only once the new state is available.
        await task;

        await AuthenticationChanged();
    }

    protected virtual ValueTask SetEntityActionsAsync()
    {
        return ValueTask.CompletedTask;
    }

    protected override void OnInitialized()
    {
        AppStore.ShowFooter.TurnOn();
        
        base.OnInitialized();
    }

    protected override async Task OnInitializedAsync()
    {
        // Entity actions are set first, then CurrentMenu is resolved from the current URL path,
        // and only then does the base initialization run.
        await SetEntityActionsAsync();
        
        // Set Current Menu
        CurrentMenu = await MenuManager.GetMenuItemByUrlAsync(Navigation.CurrentUrl.Path);
        
        await base.OnInitializedAsync();
    }
    
    protected virtual async Task OpenDeposit()
    {
        // Opens the payment dialog with an empty title and only the Action parameter set to
        // Deposit, and waits for the dialog's result before completing.
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters
        {
            ["Action"] = PaymentAction.Deposit
        });
    }
    
    /// <summary>
    /// Sets the entity actions again when a page of the <typeparamref name="TPage"/> kind becomes the current page.
    /// </summary>
    protected void SetPageEntityActions<TPage>(RoutedContentBaseDto page) where TPage : RoutedContentBaseDto
    {
        // A null page or a page of another type fails the type test, so nothing reruns; otherwise
        // the hook runs fire-and-forget and this method returns at once.
        if (page is TPage)
        {
            SetEntityActionsAsync().AsTask().AndForget();
        }
    }

    protected void SetPage(PageBaseDto page)
    {
        ContentStore.SetPage(page);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            AuthenticationStateProvider.AuthenticationStateChanged -= AuthenticationStateChanged;
        }

        base.Dispose(disposing);
    }

    protected EntityActionDictionary EntityActions { get; set; } = new();
}
