// Stand-in for the in-house framework (Tjt): a theme, its palette and typography, written out as CSS variables.
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Tjt.AspNetCore.WebAssembly.Theming;

/// <summary>
/// A named look: palette, typography and scrollbar. <see cref="SetStyle"/> writes them as CSS custom properties
/// (<c>--palette-primary</c>, <c>--typography-h1-font-size</c>...); a variable already in the builder is kept,
/// so a subclass that writes its own lines before calling the base overrides the palette value.
/// </summary>
public class Theme
{
    public ThemePalette Palette { get; set; } = new();

    public Typography Typography { get; set; } = new();

    public string? ScrollbarThumbBackground { get; set; }

    public string? ScrollbarWidth { get; set; }

    public virtual void SetStyle(StringBuilder themeBuilder)
    {
        var written = themeBuilder.ToString();
        void Write(string name, object? value)
        {
            if (value is null || written.Contains(name + ":")) return;
            themeBuilder.AppendLine($"{name}: {Convert.ToString(value, CultureInfo.InvariantCulture)};");
        }

        foreach (var p in typeof(ThemePalette).GetProperties())
            Write("--palette-" + Kebab(p.Name), p.GetValue(Palette));
        foreach (var (entry, style) in Typography.Entries)
            foreach (var p in typeof(TypographyStyle).GetProperties())
                Write($"--typography-{entry}-{Kebab(p.Name)}", p.GetValue(style));
        Write("--scrollbar-thumb-background", ScrollbarThumbBackground);
        Write("--scrollbar-width", ScrollbarWidth);
    }

    internal static string Kebab(string name) => Regex.Replace(name, "(?<!^)([A-Z0-9]+)", "-$1").ToLowerInvariant();
}

/// <summary>Colours of a theme; each becomes <c>--palette-&lt;name&gt;</c>.</summary>
public class ThemePalette
{
    public string? Background { get; set; }
    public string? BackgroundGrey { get; set; }
    public string? Black { get; set; }
    public string? AppbarBackground { get; set; }
    public string? AppbarText { get; set; }
    public string? DrawerBackground { get; set; }
    public string? DrawerText { get; set; }
    public string? DrawerIcon { get; set; }
    public string? Surface { get; set; }
    public string? Divider { get; set; }
    public string? DividerLight { get; set; }
    public string? TextPrimary { get; set; }
    public string? TextSecondary { get; set; }
    public string? TextTertiary { get; set; }
    public string? Primary { get; set; }
    public string? PrimaryContrastText { get; set; }
    public string? PrimaryDarken { get; set; }
    public string? PrimaryLighten { get; set; }
    public string? Secondary { get; set; }
    public string? SecondaryContrastText { get; set; }
    public string? SecondaryDarken { get; set; }
    public string? SecondaryLighten { get; set; }
    public string? Tertiary { get; set; }
    public string? TertiaryContrastText { get; set; }
    public string? TertiaryDarken { get; set; }
    public string? TertiaryLighten { get; set; }
    public string? Dark { get; set; }
    public string? DarkDarken { get; set; }
    public string? DarkContrastText { get; set; }
    public string? DarkLighten { get; set; }
    public string? Info { get; set; }
    public string? InfoContrastText { get; set; }
    public string? InfoDarken { get; set; }
    public string? InfoLighten { get; set; }
    public string? Success { get; set; }
    public string? SuccessContrastText { get; set; }
    public string? SuccessDarken { get; set; }
    public string? SuccessLighten { get; set; }
    public string? Warning { get; set; }
    public string? WarningContrastText { get; set; }
    public string? WarningDarken { get; set; }
    public string? WarningLighten { get; set; }
    public string? Error { get; set; }
    public string? ErrorContrastText { get; set; }
    public string? ErrorDarken { get; set; }
    public string? ErrorLighten { get; set; }
    public string? ActionDisabled { get; set; }
    public string? TextDisabled { get; set; }
    public string? ActionDisabledBackground { get; set; }
    public string? ActionDefault { get; set; }
    public string? LinesInputs { get; set; }
    public string? TableLines { get; set; }
    public string? TableStriped { get; set; }
    public string? TableHover { get; set; }
    public string? OverlayDark { get; set; }
    public string? OverlayLight { get; set; }
}

/// <summary>The text styles of a theme; each becomes <c>--typography-&lt;entry&gt;-*</c> and the class <c>typography-&lt;entry&gt;</c>.</summary>
public class Typography
{
    public TypographyStyle Default { get; set; } = new();
    public TypographyStyle H1 { get; set; } = new();
    public TypographyStyle H2 { get; set; } = new();
    public TypographyStyle H3 { get; set; } = new();
    public TypographyStyle H4 { get; set; } = new();
    public TypographyStyle H5 { get; set; } = new();
    public TypographyStyle Button { get; set; } = new();
    public TypographyStyle Subtitle1 { get; set; } = new();
    public TypographyStyle Subtitle2 { get; set; } = new();
    public TypographyStyle Body1 { get; set; } = new();
    public TypographyStyle Overline { get; set; } = new();

    internal IEnumerable<(string Name, TypographyStyle Style)> Entries =>
        GetType().GetProperties().Select(p => (p.Name.ToLowerInvariant(), (TypographyStyle)p.GetValue(this)!));
}

/// <summary>One text style; unset values are not written.</summary>
public class TypographyStyle
{
    public string? FontFamily { get; set; }
    public string? FontSize { get; set; }
    public int? FontWeight { get; set; }
    public double? LineHeight { get; set; }
    public string? LetterSpacing { get; set; }
    public string? TextTransform { get; set; }
}

/// <summary>Names a theme, as <see cref="ThemingOptions.DefaultThemeName"/> refers to it.</summary>
[AttributeUsage(AttributeTargets.Class)]
public class ThemeNameAttribute(string name) : Attribute
{
    public string Name { get; } = name;

    internal static string Of(Type type) => type.GetCustomAttribute<ThemeNameAttribute>()?.Name ?? type.Name;
}
