// Stand-in for the in-house framework (Tjt): the colour helpers the pages call on CSS colour strings.
using System.Globalization;
using System.Text.RegularExpressions;

namespace Tjt.AspNetCore.WebAssembly.Theming;

/// <summary>An RGB colour parsed from CSS (<c>#rgb</c>, <c>#rrggbb</c>, <c>#rrggbbaa</c>, <c>rgb()</c>, <c>rgba()</c>).</summary>
public readonly record struct ThemeColor(byte R, byte G, byte B)
{
    /// <summary>Relative luminance (WCAG), 0 for black to 1 for white.</summary>
    internal double Luminance
    {
        get
        {
            static double L(byte c) { var s = c / 255.0; return s <= 0.03928 ? s / 12.92 : Math.Pow((s + 0.055) / 1.055, 2.4); }
            return 0.2126 * L(R) + 0.7152 * L(G) + 0.0722 * L(B);
        }
    }
}

/// <summary>Parsing, contrast and formatting of theme colours.</summary>
public static class ThemeColorExtensions
{
    public static ThemeColor ToThemeColor(this string color)
    {
        var c = color.Trim();
        if (c.StartsWith('#'))
        {
            var hex = c[1..];
            if (hex.Length is 3 or 4) hex = string.Concat(hex.Select(ch => $"{ch}{ch}"));
            byte H(int i) => byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);
            return new ThemeColor(H(0), H(2), H(4));
        }
        var n = Regex.Matches(c, @"[\d.]+").Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
        if (c.StartsWith("rgb", StringComparison.OrdinalIgnoreCase) && n.Length >= 3)
            return new ThemeColor((byte)n[0], (byte)n[1], (byte)n[2]);
        throw new FormatException($"Not a CSS colour: '{color}'.");
    }

    /// <summary>Black or white, whichever reads better on <paramref name="background"/>.</summary>
    public static ThemeColor GetTextColoring(this ThemeColor background) =>
        background.Luminance > 0.179 ? new ThemeColor(0, 0, 0) : new ThemeColor(255, 255, 255);

    public static string ToHexString(this ThemeColor color) => $"#{color.R:x2}{color.G:x2}{color.B:x2}";

    /// <summary>True when white text reads better than black on the colour; false for an empty or unreadable value.</summary>
    public static bool IsDarkColor(this string? color)
    {
        if (string.IsNullOrWhiteSpace(color)) return false;
        try { return color.ToThemeColor().Luminance <= 0.179; }
        catch (FormatException) { return false; }
    }
}
