// Stand-in for the in-house framework (Tjt): palette colour names as CSS values.
namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>Turns a palette colour name ("primary", "warning"...) into its CSS variable; other values pass through.</summary>
internal static class ThemeColors
{
    private static readonly HashSet<string> Names = ["primary", "secondary", "tertiary", "info", "success", "warning", "error", "dark", "surface"];

    public static string? Css(string? color) => color is not null && Names.Contains(color) ? $"var(--palette-{color})" : color;
}
