/*
 * Shared base for the error pages. It holds the injected content loader, URL helper and app store,
 * the Exception and ChildContent parameters, and the Content region that subclasses fill during
 * initialization. Its style and class builders turn that content into either a background image or
 * a background colour with a matching text colour. They do so only when no ChildContent replaces
 * the page body.
 */
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Regions;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Peldevio.Gambling.Public.Themes.Basic.Services;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.WebAssembly.Helpers;
using Tjt.AspNetCore.WebAssembly.Theming;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;

public class BaseErrorPage : BaseDomComponent
{
    [Inject] protected IContentLoader PageLoader { get; set; } = default!;
    [Inject] protected UrlHelper UrlHelper { get; set; } = default!;
    [Inject] protected IAppStore AppStore { get; set; } = default!;

    [Parameter] public Exception? Exception { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    
    /// <summary>
    /// Null until a subclass assigns it. The conditions below reach it through null-conditional
    /// access, so an unset value adds no styles or classes.
    /// </summary>
    protected SimpleContentRegionDto Content { get; set; } = default!;
    
    protected override void BuildStyles(StyleBuilder builder)
    {
        builder.GetIf("background-image", () => $"url('{UrlHelper.ToImageUrl(Content.Background!.Media!.PublicUrl)}')",
            () => (Content?.Background?.HasValue ?? false) && ChildContent is null);
        // Colour and text colour apply only when there is no background image, so the two never
        // combine. The text colour is computed from the same background colour value through
        // GetTextColoring.
        builder.GetIf("background-color", () => Content.BackgroundColor!.Value, () =>
            !string.IsNullOrEmpty(Content?.BackgroundColor?.Value) &&
            (Content?.Background is null || !Content.Background.HasValue) && ChildContent is null);
        builder.GetIf("color", () => Content.BackgroundColor!.Value.ToThemeColor().GetTextColoring().ToHexString(),
            () => !string.IsNullOrEmpty(Content?.BackgroundColor?.Value) &&
                  (Content?.Background is null || !Content.Background.HasValue) && ChildContent is null);
        
        base.BuildStyles(builder);
    }
    
    protected override void BuildClasses(ClassBuilder builder)
    {
        builder.If("text-white", () => (Content?.Background?.HasValue ?? false) && ChildContent is null);
        
        base.BuildClasses(builder);
    }

    protected virtual void ContinueToHome() => Navigation.NavigateToHome();
}
