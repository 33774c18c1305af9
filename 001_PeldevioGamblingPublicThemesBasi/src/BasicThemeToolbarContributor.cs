/*
 * Registers a basic-theme toolbar contributor that adds nothing, because ConfigureToolbarAsync
 * completes immediately without touching the context.
 */
using Tjt.AspNetCore.WebAssembly.Theming.Toolbars;

namespace Peldevio.Gambling.Public.Themes.Basic
{
    public class BasicThemeToolbarContributor : IToolbarContributor
    {
        public Task ConfigureToolbarAsync(IToolbarConfigurationContext context)
        {
            return Task.CompletedTask;
        }
    }
}
