// Stand-in for the product's backend: the game catalogue and sportsbooks, and game and sportsbook launches (the URL of
// a plain page served here that names the game; no game runs).
using System.Security.Cryptography;
using Peldevio.Gaming.Gateway;

namespace GamblingServer;

/// <summary>gaming/gateway/*.</summary>
public static class GameEndpoints
{
    public static void MapGameEndpoints(this WebApplication app)
    {
        var gateway = app.MapGroup("/api/gaming/gateway");
        gateway.MapGet("/all-casino", (GamblingStore store) => Descriptor(store.Games));
        gateway.MapGet("/casino", (int? pageSize, GamblingStore store) =>
            Descriptor(store.Games.Where(g => g.Type == GameDisplayType.Virtual), pageSize));
        gateway.MapGet("/live-casino", (int? pageSize, int? size, GamblingStore store) =>
            Descriptor(store.Games.Where(g => g.Type == GameDisplayType.Live), size ?? pageSize));
        gateway.MapGet("/top-games", (int? size, GamblingStore store) =>
            Descriptor(store.TopGames.Select(id => store.Games.First(g => g.ServerId == id)), size));
        gateway.MapGet("/live-games", (int? size, GamblingStore store) =>
            Descriptor(store.Games.Where(g => g.Type == GameDisplayType.Live), size));
        gateway.MapGet("/sports", (GamblingStore store) => Descriptor(store.Sportsbooks));
        gateway.MapPost("/load-game", LoadGame);
        gateway.MapPost("/load-sport/{name}", (string name, HttpContext context, GamblingStore store) =>
            store.Sportsbooks.Any(s => s.Gateway == name)
                ? Results.Json(new GameInfo { Gateway = name, Url = $"{context.Origin()}/sportsbook-frame/{name}", Token = SessionToken(context) })
                : Refusal.Of($"The sportsbook '{name}' is not offered."));
    }

    /// <summary>
    /// A launch: a catalogue game (real money needs a player; demo needs a game with fun mode), a provider lobby when no
    /// game id is given, or the Luckit widget script.
    /// </summary>
    private static IResult LoadGame(LoadGameInput input, HttpContext context, GamblingStore store)
    {
        var origin = context.Origin();
        if (input.Gateway == "Luckit")
            return Results.Json(new GameInfo { Gateway = input.Gateway, Url = $"{origin}/luckit/widget.js", Token = SessionToken(context) });
        if (string.IsNullOrEmpty(input.Gateway))
            return Refusal.Of("The game gateway is missing.");

        var game = store.Games.FirstOrDefault(g => g.Gateway == input.Gateway && g.ServerId == input.GameId);
        if (!string.IsNullOrEmpty(input.GameId) && game is null)
            return Refusal.Of($"The game '{input.GameId}' was not found.");
        if (input.FunMode && game is { FunModeEnabled: false })
            return Refusal.Of($"{game.Title} has no demo mode.");
        if (!input.FunMode && context.FindPlayer() is null)
            return Results.Unauthorized();
        return Results.Json(new GameInfo
        {
            Gateway = input.Gateway, Token = SessionToken(context),
            Url = $"{origin}/play/{Uri.EscapeDataString(input.Gateway)}/{Uri.EscapeDataString(input.GameId ?? "")}?fun={input.FunMode.ToString().ToLowerInvariant()}"
        });
    }

    /// <summary>The games with their categories and providers, at most <paramref name="size"/> of them.</summary>
    private static GamesDescriptor Descriptor(IEnumerable<GameListInfo> games, int? size = null)
    {
        var list = games.Take(size is > 0 ? size.Value : int.MaxValue).ToList();
        return new GamesDescriptor
        {
            Games = new GameItemList(list),
            Categories = [.. list.SelectMany(g => g.Categories).Distinct().Order()],
            Providers = [.. list.Select(g => g.ProviderTitle ?? g.Provider).Distinct().Order()]
        };
    }

    /// <summary>A provider session token for a signed-in player; guests get none.</summary>
    private static string? SessionToken(HttpContext context) =>
        context.FindPlayer() is null ? null : Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

    /// <summary>The body of load-game (its Lobby, Provider and GatewayType are not needed here).</summary>
    private record LoadGameInput(string? Gateway, string? GameId, bool FunMode);
}
