/*
 * Renders nothing. As soon as it initialises, it opens the sign-in view as a dialog instead of
 * navigating to a login page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Tjt.AspNetCore.Components.Web.Navigation.Urls;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public class RedirectToLogin: ComponentBase
{
    [Inject]
    private IDialogService ModalService { get; set; } = null!;

    [Inject]
    private IAppUrlProvider AppUrlProvider { get; set; } = null!;

    [Inject]
    private INavigationState Navigation { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
    }

    protected override void OnInitialized()
    {
        var returnUrl = Navigation.CurrentUrl.Path;
        // This runs in OnInitialized, so the dialog opens once per instance of this component
        // rather than on each re-render.
        ModalService.Show<Pages.Auth.SignInView>();
    }
}
