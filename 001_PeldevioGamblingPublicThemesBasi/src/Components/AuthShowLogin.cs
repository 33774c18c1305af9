using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Flurl;
using Peldevio.Gambling.Public.Themes.Basic.Shared;

namespace Peldevio.Gambling.Public.Themes.Basic.Components;

/// <summary>
/// A link that opens the sign-in dialog; once signed in, the player is taken to <see cref="Returns"/>.
/// </summary>
public class AuthShowLogin : GamblingComponent
{
    /// <summary>
    /// Where the player goes after signing in; handed to the dialog as the returnUrl query value.
    /// </summary>
    [Parameter] public string? Returns { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "class", ClassNames);
        builder.AddAttribute(2, "role", "button");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create(this, ShowAsync));
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }

    private Task ShowAsync()
    {
        if (!string.IsNullOrEmpty(Returns))
        {
            Navigation.NavigateTo(Navigation.CurrentUrl.SetQueryParam("returnUrl", Returns), replace: true);
        }

        return OpenDialog();
    }

    protected virtual Task OpenDialog() => OpenLogin();
}

/// <summary>
/// A link that opens the registration dialog; once registered, the player is taken to <see cref="AuthShowLogin.Returns"/>.
/// </summary>
public class AuthShowRegister : AuthShowLogin
{
    protected override Task OpenDialog() => OpenRegister();
}

/// <summary>
/// Paths of the site's own pages.
/// </summary>
public static class Paths
{
    public const string Sportsbook = "sportsbook";
}
