/*
 * Serves the forgot-password route by rendering ForgotPasswordView as its only content, so the
 * page adds nothing beyond the route and the base page behaviour.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Public.Themes.Basic.Shared;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;

[AllowAnonymous]
[Route("/auth/forgot-password")]
public class ForgotPasswordPage : BasePage
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        #region <ForgotPasswordView>

        __builder.OpenComponent<ForgotPasswordView>(0);
        __builder.CloseComponent();

        #endregion
    }
}
