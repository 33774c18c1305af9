using System.Text.Json.Serialization;

namespace Peldevio.Gaming.Gateway;

/// <summary>A list of games with the categories and providers found in it.</summary>
public class GamesDescriptor
{
    public GameItemList Games { get; set; } = [];

    public List<string> Categories { get; set; } = [];

    public List<string> Providers { get; set; } = [];
}

/// <summary>A list of games.</summary>
public class GameItemList : List<GameListInfo>
{
    public GameItemList() { }

    public GameItemList(IEnumerable<GameListInfo> games) : base(games) { }
}

/// <summary>A game as listed in the lobby. The handlers and the thumbnail URL are set by the client.</summary>
public class GameListInfo
{
    /// <summary>The number that identifies the game in the lobby.</summary>
    public int FrontId { get; set; }

    /// <summary>The game id at its provider, used to launch it.</summary>
    public string ServerId { get; set; } = string.Empty;

    public string Title { get; set; } = string.Empty;

    /// <summary>The game studio.</summary>
    public string Provider { get; set; } = string.Empty;

    public string? ProviderTitle { get; set; }

    /// <summary>The aggregator the game is launched through.</summary>
    public string Gateway { get; set; } = string.Empty;

    /// <summary>The thumbnail file name.</summary>
    public string Thumb { get; set; } = string.Empty;

    public GameDisplayType Type { get; set; }

    public List<string> Categories { get; set; } = [];

    public bool FunModeEnabled { get; set; }

    [JsonIgnore]
    public string? ThumbUrl { get; set; }

    [JsonIgnore]
    public Func<Task>? OnClick { get; set; }

    [JsonIgnore]
    public Func<Task>? OnClickFun { get; set; }
}

/// <summary>How a launched game or sportsbook is opened.</summary>
public class GameInfo
{
    public string Gateway { get; set; } = string.Empty;

    /// <summary>The address of the game (a page, or a script for embedded games).</summary>
    public string? Url { get; set; }

    /// <summary>The session token for games that start from a script.</summary>
    public string? Token { get; set; }

    /// <summary>Whether the browser goes to <see cref="Url"/> instead of framing it.</summary>
    public bool Redirect { get; set; }
}

/// <summary>The game gateways, combinable as flags.</summary>
[Flags]
public enum GamingGatewayType
{
    None = 0,
    Casino = 1,
    LiveCasino = 2,
    Live = 4,
    Evo = 8,
    Iframe = 16,
    HtmlApi = 32,
}

/// <summary>Whether a game is a virtual (software) game or played with a live dealer.</summary>
public enum GameDisplayType
{
    Virtual,
    Live,
}
