// Stand-in for the product's backend: application configuration, language switch, the SignalR hub, image placeholders
// and the plain pages that stand in for games, sportsbooks and the cashier.
using System.Net;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.SignalR;
using Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;

namespace GamblingServer;

/// <summary>The real-time hub the client connects to; the client calls no methods on it.</summary>
public class GamblingHub : Hub;

/// <summary>Configuration, language, hub, images and the plain provider pages.</summary>
public static class ConfigurationEndpoints
{
    private const string Placeholder =
        """<svg xmlns="http://www.w3.org/2000/svg" width="320" height="200" viewBox="0 0 320 200" preserveAspectRatio="none"><rect width="320" height="200" fill="#3a3a3a"/></svg>""";

    public static void MapConfigurationEndpoints(this WebApplication app)
    {
        app.MapGet("/api/application-configuration", Configuration);
        app.MapGet("/api/application-configuration/languages/Switch", SwitchLanguage);

        // Images the client builds from CdnUrl (this origin) and the host image paths: a blank placeholder.
        foreach (var prefix in new[] { "/img", "/games", "/shared/img" })
            app.MapGet(prefix + "/{**path}", () => Results.Text(Placeholder, "image/svg+xml"));

        app.MapGet("/play/{gateway}/{gameId?}", (string gateway, string? gameId, bool? fun, GamblingStore store) =>
        {
            var game = store.Games.FirstOrDefault(g => g.Gateway == gateway && g.ServerId == gameId);
            var name = game is null ? gateway : $"{game.Title} ({game.ProviderTitle})";
            return Page(name, $"{(fun == true ? "Demo" : "Real money")} game. This is the stand-in game page: no game runs here.");
        });
        app.MapGet("/sportsbook-frame/{gateway}/{**path}", (string gateway, string? path) =>
            Page($"{gateway} sportsbook", $"Section: {(string.IsNullOrEmpty(path) ? "home" : path)}. This is the stand-in sportsbook page: no bets are taken here."));
        app.MapGet("/luckit/widget.js", () => Results.Text(LuckitScript, "text/javascript"));

        app.MapGet("/cashier/{id}", (string id, GamblingStore store) =>
            store.FindPendingDeposit(id) is { } deposit
                ? Page("Cashier", $"Deposit of {deposit.transaction.DebitAmountValue:N2} {deposit.transaction.DebitAmountCode} by {deposit.method}. " +
                                  "This stand-in cashier takes no payment.",
                    $"""<form method="post" action="/cashier/{WebUtility.HtmlEncode(id)}/cancel"><button type="submit">Back to the site</button></form>""")
                : Results.NotFound());
        app.MapPost("/cashier/{id}/cancel", (string id, GamblingStore store) =>
        {
            store.CancelDeposit(id);
            return Results.Redirect("/payment/cancel");
        });
    }

    /// <summary>The configuration of the calling browser: its player (from the bearer token), settings, texts, languages, tenant.</summary>
    private static ApplicationConfigurationDto Configuration(HttpContext context, GamblingStore store)
    {
        var player = context.FindPlayer();
        var language = CurrentLanguage(context, store);
        var settings = new Dictionary<string, string?>(store.Site.Settings)
        {
            ["CdnUrl"] = context.Origin()
        };
        return new ApplicationConfigurationDto
        {
            CurrentUser = player is null
                ? new CurrentUserDto()
                : new CurrentUserDto { IsAuthenticated = true, Id = player.Id.ToString(), UserName = player.UserName, Email = player.Email, Roles = [player.Role] },
            Auth = new AuthDto { Token = player is null ? null : context.BearerToken() },
            Setting = new SettingDto { Values = settings },
            Localization = new LocalizationDto
            {
                Values = store.Texts.GetValueOrDefault(language.CultureName) ?? store.Texts[store.Site.Languages[0].CultureName],
                Languages = store.Site.Languages,
                CurrentCulture = language
            },
            CurrentTenant = new CurrentTenantDto
            {
                Id = store.Site.Tenant.Id, Name = store.Site.Tenant.Name,
                Values = new() { ["Title"] = store.Site.Tenant.Title, ["Description"] = store.Site.Tenant.Description }
            }
        };
    }

    /// <summary>Keeps the chosen culture in the .AspNetCore.Culture cookie; later configurations use it.</summary>
    private static IResult SwitchLanguage(string? culture, string? uiCulture, HttpContext context, GamblingStore store)
    {
        var language = store.Site.Languages.FirstOrDefault(l => l.CultureName == culture || l.UiCultureName == uiCulture);
        if (language is null)
            return Refusal.Of($"The language '{culture}' is not offered.");
        context.Response.Cookies.Append(CookieRequestCultureProvider.DefaultCookieName,
            CookieRequestCultureProvider.MakeCookieValue(new RequestCulture(language.CultureName, language.UiCultureName)),
            new CookieOptions { MaxAge = TimeSpan.FromDays(365), SameSite = SameSiteMode.Lax });
        return Results.NoContent();
    }

    private static Tjt.AspNetCore.WebAssembly.Localization.LanguageDto CurrentLanguage(HttpContext context, GamblingStore store)
    {
        var cookie = CookieRequestCultureProvider.ParseCookieValue(context.Request.Cookies[CookieRequestCultureProvider.DefaultCookieName] ?? "");
        var culture = cookie?.Cultures.FirstOrDefault().Value;
        return store.Site.Languages.FirstOrDefault(l => l.CultureName == culture) ?? store.Site.Languages[0];
    }

    /// <summary>A plain HTML page with a title, a line of text and optional markup.</summary>
    private static IResult Page(string title, string text, string markup = "") =>
        Results.Content($"""
            <!DOCTYPE html>
            <html lang="en"><head><meta charset="utf-8"><link rel="icon" href="data:,"><title>{WebUtility.HtmlEncode(title)}</title></head>
            <body style="font-family:sans-serif;background:#1e1e1e;color:#eee;padding:2rem">
            <h1>{WebUtility.HtmlEncode(title)}</h1><p>{WebUtility.HtmlEncode(text)}</p>{markup}
            </body></html>
            """, "text/html");

    /// <summary>What the client's Luckit module calls: <c>Luckit.init(token, game, language)</c> fills #magicwin_container.</summary>
    private const string LuckitScript = """
        // Stand-in for the product's backend: the Luckit widget script. No game runs; it names the game in its container.
        window.Luckit = {
          init: function (token, game, language) {
            var show = function () {
              var box = document.getElementById('magicwin_container');
              if (!box) { setTimeout(show, 100); return; }
              box.textContent = 'Luckit ' + game + ' (' + language + '): stand-in widget, no game runs here.';
            };
            show();
          }
        };
        """;
}
