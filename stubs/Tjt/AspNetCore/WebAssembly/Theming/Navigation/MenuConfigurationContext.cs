// Stand-in for the in-house framework (Tjt): what a menu contributor gets.
using Microsoft.Extensions.Localization;

namespace Tjt.AspNetCore.WebAssembly.Theming.Navigation;

/// <summary>The menu being built, the services, and the texts of a resource.</summary>
public class MenuConfigurationContext
{
    private readonly IStringLocalizerFactory _localizerFactory;

    public MenuConfigurationContext(ApplicationMenu menu, IServiceProvider serviceProvider, IStringLocalizerFactory localizerFactory)
    {
        Menu              = menu;
        ServiceProvider   = serviceProvider;
        _localizerFactory = localizerFactory;
    }

    public ApplicationMenu Menu { get; }

    public IServiceProvider ServiceProvider { get; }

    public IStringLocalizer GetLocalizer(string resourceName) => _localizerFactory.Create(resourceName, string.Empty);
}

/// <summary>Adds items to menus; registered in DI as IMenuContributor.</summary>
public interface IMenuContributor
{
    Task ConfigureMenuAsync(MenuConfigurationContext context);
}
