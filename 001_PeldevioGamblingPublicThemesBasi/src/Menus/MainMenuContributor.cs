/*
 * Fills navigation menus when the menu system asks this contributor to configure one.
 * ConfigureMenuAsync dispatches on the menu name: "Main" receives the gaming sections, "User"
 * receives the account pages, and any other name is left unchanged. Main items carry an icon, the
 * order value 1000 and the view box "0 0 37 36". The live-games entry groups three provider links
 * whose icons are SVG sprite references looked up by provider key. Every user item is marked with
 * RequireAuthenticated.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Peldevio.Gambling.Icons;
using Peldevio.Gambling.Public.Themes.Basic.Stores;
using Tjt.AspNetCore.WebAssembly.Authorization.Permissions;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;
using Tjt.AspNetCore.WebAssembly.Settings;
using System.Threading.Tasks;
using Tjt.AspNetCore.Components.AspNetCore.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Menus;

public class MainMenuContributor : IMenuContributor
{
    public async Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        // The two checks are separate ifs rather than else-if, but a menu has a single name, so at
        // most one branch runs.
        if (context.Menu.Name == "Main") await ConfigureMainMenuAsync(context);

        if (context.Menu.Name == "User") await ConfigureUserMenuAsync(context);
    }

    private async Task ConfigureMainMenuAsync(MenuConfigurationContext context)
    {
        var L = context.GetLocalizer("Common");
        // GetService returns null when no ISettingProvider is registered; the null-forgiving
        // operator only silences the compiler warning, so a missing registration fails on the next
        // line with NullReferenceException.
        var settingProvider = context.ServiceProvider.GetService<ISettingProvider>();
        var cdnUrl = await settingProvider!.GetOrNullAsync("CdnUrl");

        // Each AddItem call appends to the value returned by the previous one, so the sections are
        // added in the order written, all with the same order value of 1000.
        context.Menu.AddItem(new ApplicationMenuItem(GamblingMenus.Main.Sports, L["Sports"], "sportsbook",
                GamblingIcons.Sports, 1000, null, null, "0 0 37 36"))
            .AddItem(new ApplicationMenuItem(GamblingMenus.Main.Casino, L["Casino"], "casino",
                GamblingIcons.Casino, 1000, null, null, "0 0 37 36"))
            .AddItem(new ApplicationMenuItem(GamblingMenus.Main.LiveCasino, L["LiveCasino"],
                "live-casino", GamblingIcons.LiveCasino, 1000, null, null, "0 0 37 36"))
            .AddItem(
                new ApplicationMenuItem(GamblingMenus.Main.LiveGames, L["LiveGames"], "", GamblingIcons.Jackpot, 1000, null, null, "0 0 37 36")
                    .AddItem(new ApplicationMenuItem(GamblingMenus.Main.TvBet, L["TvBet"], "casino/tvbet",
                        $"<svg class=\"w-6 h-6 shrink-0\" role=\"img\"><use href=\"{IAppStore.GamingProviders["TVBet"]}\"></use></svg>".ToRenderFragment()))
                    .AddItem(new ApplicationMenuItem(GamblingMenus.Main.Bingo, L["LiveGames"], "casino/livegamesio",
                        $"<svg class=\"w-6 h-6 shrink-0\" role=\"img\"><use href=\"{IAppStore.GamingProviders["LiveGames"]}\"></use></svg>".ToRenderFragment()))
                    .AddItem(new ApplicationMenuItem(GamblingMenus.Main.Luckit, L["Luckit"], "casino/luckit",
                        $"<svg class=\"w-6 h-6 shrink-0\" role=\"img\"><use href=\"{IAppStore.GamingProviders["Luckit"]}\"></use></svg>".ToRenderFragment())))
            .AddItem(new ApplicationMenuItem(GamblingMenus.Main.Promotions, L["Promotions"], "promotions", GamblingIcons.Promotion, 1000, null, null, "0 0 37 36"));
    }

    private Task ConfigureUserMenuAsync(MenuConfigurationContext context)
    {
        var L = context.GetLocalizer("Common");

        // These items use Font Awesome class names as icons and an empty view box, unlike the main
        // menu's SVG icons.
        context.Menu.AddItem(new ApplicationMenuItem(GamblingMenus.User.Account, L["PersonalInfo"], "profile/account",
                "fas fa-user", 1000, null, null, "").RequireAuthenticated())
            .AddItem(new ApplicationMenuItem(GamblingMenus.User.ReferToFriend, L["ReferToFriend"], "profile/refer-friends",
                "fa-solid fa-user-group", 1000, null, null, "").RequireAuthenticated())
            .AddItem(new ApplicationMenuItem(GamblingMenus.User.ChangePassword, L["ChangePassword"], "profile/change-password",
                "fas fa-lock", 1000, null, null, "").RequireAuthenticated())
            .AddItem(new ApplicationMenuItem(GamblingMenus.User.GameHistory, L["GameHistory"], "profile/game-history",
                "fa-solid fa-clock-rotate-left", 1000, null, null, "").RequireAuthenticated())
            .AddItem(new ApplicationMenuItem(GamblingMenus.User.Transactions, L["Transactions"], "profile/banking-history",
                "fas fa-credit-card", 1000, null, null, "").RequireAuthenticated())
            .AddItem(new ApplicationMenuItem(GamblingMenus.User.Bonuses, L["MyBonuses"], "profile/bonus-history",
                "fas fa-gift", 1000, null, null, "").RequireAuthenticated())
            .AddItem(new ApplicationMenuItem(GamblingMenus.User.Limits, L["Limits"], "profile/limits", "fas fa-coins", 1000, null, null, "")
                {
                    Visible = () => false
                }.RequireAuthenticated());

        // Nothing in this method awaits, so it returns a completed task instead of being declared
        // async.
        return Task.CompletedTask;
    }
}
