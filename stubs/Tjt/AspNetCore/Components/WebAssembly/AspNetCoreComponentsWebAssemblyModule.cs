// Stand-in for the in-house framework (Tjt): the framework's module for the WebAssembly client.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Tjt.AspNetCore.Components.Alerts;
using Tjt.AspNetCore.Components.ExceptionHandling;
using Tjt.AspNetCore.Components.Notifications;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.Components.Web.DependencyInjection;
using Tjt.AspNetCore.Components.Web.JSInterop;
using Tjt.AspNetCore.Components.Web.Navigation.Urls;
using Tjt.AspNetCore.Components.Web.Security;
using Tjt.AspNetCore.Components.WebAssembly.ApplicationConfigurations;
using Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;
using Tjt.AspNetCore.WebAssembly.Authorization;
using Tjt.AspNetCore.WebAssembly.Http.Client;
using Tjt.AspNetCore.WebAssembly.Localization;
using Tjt.AspNetCore.WebAssembly.Location;
using Tjt.AspNetCore.WebAssembly.MultiTenancy;
using Tjt.AspNetCore.WebAssembly.RealTimeNotifier;
using Tjt.AspNetCore.WebAssembly.Settings;
using Tjt.AspNetCore.WebAssembly.States;
using Tjt.AspNetCore.WebAssembly.Theming;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.AspNetCore.WebAssembly.Theming.Toolbars;
using Tjt.AspNetCore.WebAssembly.Users;
using Tjt.Caching;
using Tjt.ExceptionHandling;
using Tjt.Modularity;

namespace Tjt.AspNetCore.Components.WebAssembly;

/// <summary>
/// Registers the framework's services and, once the service provider is built, loads the application configuration
/// from the server (current user, token check, settings, texts, languages, tenant, culture).
/// The application registers the HttpClient and the AuthenticationStateProvider.
/// </summary>
public class AspNetCoreComponentsWebAssemblyModule : Module
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var services = context.Services;
        services.AddOptions();
        services.AddMemoryCache();
        services.AddAuthorizationCore();
        services.AddTjtTheming();

        services.AddSingleton<ComponentsClientScopeServiceProviderAccessor>();
        services.AddSingleton<IClientScopeServiceProviderAccessor>(sp => sp.GetRequiredService<ComponentsClientScopeServiceProviderAccessor>());
        services.AddSingleton<IComponentMapper, ComponentMapper>();
        services.AddSingleton<IVersionProvider, VersionProvider>();

        services.AddScoped<TjtState>();
        services.AddScoped<ITokenProvider, LocalStorageTokenProvider>();
        services.AddScoped<IServerUrlProvider, ServerUrlProvider>();
        services.AddScoped<IHttpClientProxy, HttpClientProxy>();
        services.AddScoped<WebAssemblyCachedApplicationConfigurationClient>();
        services.AddScoped<ICachedApplicationConfigurationClient>(sp => sp.GetRequiredService<WebAssemblyCachedApplicationConfigurationClient>());
        services.AddScoped<ComponentsClaimsCache>();
        services.AddScoped<ICurrentUser, CurrentUser>();
        services.AddScoped<ICurrentTenant, CurrentTenant>();
        services.AddScoped<ISettingProvider, SettingProvider>();
        services.AddScoped<IStringLocalizerFactory, ApplicationConfigurationStringLocalizerFactory>();
        services.AddScoped<ILanguageProvider, LanguageProvider>();
        services.AddScoped<IStateService, StateService>();
        services.AddScoped<ICacheManager, CacheManager>();
        services.AddScoped<INavigationState, NavigationState>();
        services.AddScoped<IAppUrlProvider, AppUrlProvider>();
        services.AddScoped<IMenuManager, MenuManager>();
        services.AddScoped<IToolbarManager, ToolbarManager>();
        services.AddScoped<IPageToolbarManager, PageToolbarManager>();
        services.AddScoped<IJSRunner, JSRunner>();
        services.AddScoped<IResizeListener, ResizeListener>();
        services.AddScoped<IScrollManager, ScrollManager>();
        services.AddScoped<IConnectionManagerFactory, ConnectionManagerFactory>();
        services.AddScoped<IExceptionNotifier, ExceptionNotifier>();
        services.AddScoped<IUserExceptionInformer, UserExceptionInformer>();
        services.AddScoped<AlertManager>();
        services.AddScoped<INotificationService, NotificationService>();
    }

    internal override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
    {
        var accessor = context.ServiceProvider.GetRequiredService<ComponentsClientScopeServiceProviderAccessor>();
        accessor.ServiceProvider ??= context.ServiceProvider;

        await context.ServiceProvider.GetRequiredService<ComponentsClaimsCache>().InitializeAsync();
    }
}
