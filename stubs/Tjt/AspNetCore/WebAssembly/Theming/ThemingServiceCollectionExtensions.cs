// Stand-in for the in-house framework (Tjt): registers the theming services (dialogs, theme, page layout).
using Microsoft.Extensions.DependencyInjection;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Tjt.AspNetCore.WebAssembly.Theming;

/// <summary>Service registration of the theming components.</summary>
public static class ThemingServiceCollectionExtensions
{
    /// <summary>
    /// The dialog service and theme manager are singletons, so components and "non-scoped" lookups share them;
    /// the page layout is per scope.
    /// </summary>
    public static IServiceCollection AddTjtTheming(this IServiceCollection services)
    {
        services.AddOptions();
        services.AddSingleton<DialogService>();
        services.AddSingleton<IDialogService>(sp => sp.GetRequiredService<DialogService>());
        services.AddSingleton<IThemeManager, ThemeManager>();
        services.AddScoped<PageLayout>();
        return services;
    }
}
