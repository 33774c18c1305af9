/*
 * Entry point of the WebAssembly client. It builds the host with App mounted at #app and
 * HeadOutlet after head, and registers configuration, logging, one HttpClient on the base address
 * and the Yellow theme. It then creates the module engine from GarnotixModule, initializes and
 * starts it, and runs the host.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Tjt;
using Tjt.AspNetCore.Components.WebAssembly;
using Tjt.AspNetCore.WebAssembly.Theming;
using Tjt.Modularity;
using Tjt.Modularity.PlugIns;
using Peldevio.Gambling.Public.Themes.Garnotix.Themes;
using Blazor.Analytics;


namespace Peldevio.Gambling.Public.Themes.Garnotix;

public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);
        builder.RootComponents.Add<App>("#app");
        builder.RootComponents.Add<HeadOutlet>("head::after");

        builder.Services.AddOptions();
        builder.Services.AddSingleton<IConfiguration>(builder.Configuration);
        builder.Services.AddSingleton<WebAssemblyHostBuilder>(builder);
        builder.Logging.AddConfiguration(builder.Configuration.GetSection("Logging"));

        // One HttpClient is created up front, and the scoped factory returns that same instance
        // for every scope.
        var http = new HttpClient() { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) };
        builder.Services.AddScoped(sp => http);
        var application = CreateApplication(builder.Services, options =>
        {

            options.PlugInSources.AddTypes(
                typeof(AspNetCoreComponentsWebAssemblyModule)
                );
        });

        var host = builder.Build();

        ((Tjt.AspNetCore.Components.Web.DependencyInjection.ComponentsClientScopeServiceProviderAccessor)host.Services
            .GetRequiredService<IClientScopeServiceProviderAccessor>())
            .ServiceProvider = host.Services;
        // The client scope accessor above gets the root provider first, so it is already set when
        // module initialization runs.
        await InitializeApplicationAsync(host.Services, application);

        await ((IModuleStartup)application).StartAsync();

        await host.RunAsync();

    }

    public static IModuleEngine CreateApplication(IServiceCollection services,
        Action<ModuleCreationOptions> options = null)
    {
        // Theme registrations are added to the service collection before the module engine is
        // created from GarnotixModule.
        ConfigureThemes(services);
        return ModuleEngineFactory.Create<GarnotixModule>(services, options);
    }

    public static Task InitializeApplicationAsync(IServiceProvider serviceProvider,
        IModuleEngine application = null)
    {
        // Without an engine argument, the one registered in the container is resolved;
        // GetRequiredService throws if none is registered.
        if (application == null)
        {
            application = serviceProvider.GetRequiredService<IModuleEngine>();
        }

        return application.InitializeAsync(serviceProvider);
    }

    public static void ConfigureThemes(IServiceCollection services)
    {
        services.AddSingleton<YellowTheme>();
        services.Configure<ThemingOptions>(themes =>
        {
            themes.Themes.Add<YellowTheme>();
            themes.DefaultThemeName = "Yellow";
        });
    }
}
