// Stand-in for the in-house framework (Tjt): builds menus from the registered contributors.
using Flurl;
using Microsoft.Extensions.Localization;

namespace Tjt.AspNetCore.WebAssembly.Theming.Navigation;

/// <summary>Builds menus and finds the menu item of a URL.</summary>
public interface IMenuManager
{
    Task<ApplicationMenu> GetAsync(string menuName);

    Task<ApplicationMenu> GetMainMenuAsync();

    /// <summary>The item of the "Main" or "User" menu whose URL has this path, or null.</summary>
    Task<ApplicationMenuItem?> GetMenuItemByUrlAsync(string url);

    /// <summary>The display name of that item, or an empty string.</summary>
    Task<string> GetMenuItemTitleByUrlAsync(string path);
}

/// <summary>
/// Builds a menu anew on each call by running every registered IMenuContributor in registration order, then drops the
/// items (at any depth) whose state checkers do not all pass for the current player.
/// </summary>
public class MenuManager : IMenuManager
{
    private readonly IServiceProvider _serviceProvider;
    private readonly IEnumerable<IMenuContributor> _contributors;
    private readonly IStringLocalizerFactory _localizerFactory;

    public MenuManager(IServiceProvider serviceProvider, IEnumerable<IMenuContributor> contributors, IStringLocalizerFactory localizerFactory)
    {
        _serviceProvider  = serviceProvider;
        _contributors     = contributors;
        _localizerFactory = localizerFactory;
    }

    public async Task<ApplicationMenu> GetAsync(string menuName)
    {
        var context = new MenuConfigurationContext(new ApplicationMenu(menuName), _serviceProvider, _localizerFactory);
        foreach (var contributor in _contributors)
        {
            await contributor.ConfigureMenuAsync(context);
        }

        RemoveDenied(context.Menu.Items);
        return context.Menu;
    }

    public Task<ApplicationMenu> GetMainMenuAsync() => GetAsync("Main");

    public async Task<ApplicationMenuItem?> GetMenuItemByUrlAsync(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return null;
        }

        var path = Normalize(url);
        foreach (var menuName in new[] { "Main", "User" })
        {
            var menu = await GetAsync(menuName);
            if (Flatten(menu.Items).FirstOrDefault(i => !string.IsNullOrEmpty(i.Url) && Normalize(i.Url) == path) is { } item)
            {
                return item;
            }
        }

        return null;
    }

    public async Task<string> GetMenuItemTitleByUrlAsync(string path) => (await GetMenuItemByUrlAsync(path))?.DisplayName ?? string.Empty;

    private void RemoveDenied(List<ApplicationMenuItem> items)
    {
        items.RemoveAll(i => !i.StateCheckers.All(check => check(_serviceProvider)));
        items.ForEach(i => RemoveDenied(i.Items));
    }

    private static IEnumerable<ApplicationMenuItem> Flatten(IEnumerable<ApplicationMenuItem> items)
        => items.SelectMany(i => Flatten(i.Items).Prepend(i));

    private static string Normalize(string url) => new Url(url).Path.Trim('/').ToLowerInvariant();
}
