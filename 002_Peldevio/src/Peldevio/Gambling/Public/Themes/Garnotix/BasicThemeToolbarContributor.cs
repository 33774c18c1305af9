/*
 * Toolbar contributor that adds no items and returns an already completed task for every toolbar.
 */
using Tjt.AspNetCore.WebAssembly.Theming.Toolbars;

namespace Peldevio.Gambling.Public.Themes.Garnotix;

public class BasicThemeToolbarContributor : IToolbarContributor
{
    public Task ConfigureToolbarAsync(IToolbarConfigurationContext context)
    {
        // String inequality here is ordinal and case-sensitive, so only exactly "Main" reaches the
        // later return.
        if (context.Toolbar.Name != "Main")
        {
            return Task.CompletedTask;
        }

        return Task.CompletedTask;
    }
}
