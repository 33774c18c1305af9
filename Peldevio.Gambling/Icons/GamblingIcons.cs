namespace Peldevio.Gambling.Icons;

/// <summary>SVG path data of the menu icons, drawn on a 37 by 36 view box (Callcenter: 24 by 24).</summary>
public static class GamblingIcons
{
    /// <summary>A ball.</summary>
    public const string Sports = "M18.5 2a16 16 0 1 1 0 32a16 16 0 1 1 0-32ZM18.5 5a13 13 0 1 0 0 26a13 13 0 1 0 0-26ZM18.5 11l6 4.4-2.3 7.1h-7.4l-2.3-7.1Z";

    /// <summary>A die.</summary>
    public const string Casino = "M6 5h25v25H6ZM9 8v19h19V8ZM11 12a2 2 0 1 0 4 0a2 2 0 1 0-4 0ZM16.5 17.5a2 2 0 1 0 4 0a2 2 0 1 0-4 0ZM22 23a2 2 0 1 0 4 0a2 2 0 1 0-4 0Z";

    /// <summary>A chip.</summary>
    public const string LiveCasino = "M18.5 2a16 16 0 1 1 0 32a16 16 0 1 1 0-32ZM18.5 6a12 12 0 1 0 0 24a12 12 0 1 0 0-24ZM18.5 11a7 7 0 1 1 0 14a7 7 0 1 1 0-14Z";

    /// <summary>A star.</summary>
    public const string Jackpot = "M18.5 2.5L22.3 13.2L33.7 13.6L24.7 20.5L27.9 31.4L18.5 25L9.1 31.4L12.3 20.5L3.3 13.6L14.7 13.2Z";

    /// <summary>A gift box.</summary>
    public const string Promotion = "M5 12h12v6H5ZM20 12h12v6H20ZM7 19h10v14H7ZM20 19h10v14H20ZM18.5 11L12 5v6ZM18.5 11L25 5v6Z";

    /// <summary>A headset.</summary>
    public const string Callcenter = "M4 13a8 8 0 0 1 16 0h-2a6 6 0 0 0-12 0ZM3 13h4v6H3ZM17 13h4v6h-4ZM17 19v2h-5v1.5h6.5V19Z";

    /// <summary>A slot machine.</summary>
    public const string Slot = "M4 8h24v22H4ZM7 13v8h5v-8ZM13.5 13v8h5v-8ZM20 13v8h5v-8ZM30 10h2v12h-2ZM31 4.5a2.5 2.5 0 1 1 0 5a2.5 2.5 0 1 1 0-5Z";
}
