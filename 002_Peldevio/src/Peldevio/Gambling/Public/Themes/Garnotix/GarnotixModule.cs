/*
 * Theme module, loaded after the basic theme module it depends on, that sets the router's
 * assemblies and the loading overlay class. Once the app is initialized, it maps RegisterView to
 * RegisterDialog in the component mapper.
 */
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;
using Peldevio.Gambling.Public.Themes.Garnotix.Pages.Auth;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Routing;
using Tjt.Modularity;

namespace Peldevio.Gambling.Public.Themes.Garnotix;

[DependsOn(typeof(BasicThemeModule))]
public class GarnotixModule : Module
{

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        ConfigureRouter(context);
        Configure<LoadingIndicatorOptions>(o =>
        {
            o.OverlayClass = "bg-black/10";
        });
    }

    private void ConfigureRouter(ServiceConfigurationContext context)
    {
        Configure<RouterOptions>(options =>
        {

            // Routes come from this assembly, and the basic theme's pages are added so both sets
            // can be reached through App's router.
            options.AppAssembly = typeof(GarnotixModule).Assembly;
            options.AdditionalAssemblies.Add(typeof(Basic.BasicThemeModule).Assembly);

        });
    }

    public override void OnApplicationInitialization(
        ApplicationInitializationContext context)
    {
        context.ServiceProvider.GetRequiredService<Tjt.AspNetCore.Components.IComponentMapper>().Register<RegisterView, RegisterDialog>();
    }
}
