// Stand-in for the in-house framework (Tjt): menu items only signed-in players see.
using Microsoft.Extensions.DependencyInjection;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.AspNetCore.WebAssembly.Users;

namespace Tjt.AspNetCore.WebAssembly.Authorization.Permissions;

/// <summary>State checkers for menu items.</summary>
public static class MenuItemPermissionExtensions
{
    /// <summary>The item is shown only to a signed-in player.</summary>
    public static ApplicationMenuItem RequireAuthenticated(this ApplicationMenuItem item)
    {
        item.StateCheckers.Add(services => services.GetRequiredService<ICurrentUser>().IsAuthenticated);
        return item;
    }
}
