/*
 * Defines a theme named "Yellow" whose constructor sets its scrollbar, typography and palette
 * values on top of the base theme's defaults. Its `SetStyle` override writes extra CSS custom
 * properties for gradients and a translucent error tint into the shared builder, then hands the
 * builder to the base implementation.
 */
using System.Text;
using Tjt.AspNetCore.WebAssembly.Theming;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Themes;

[ThemeName("Yellow")]
public class YellowTheme : Theme
{
    /// <summary>
    /// The base constructor runs first, so every assignment below replaces whatever default the
    /// base theme set for that property.
    /// </summary>
    public YellowTheme() : base()
    {
        ScrollbarThumbBackground = "#aaaaaa";
        ScrollbarWidth = "10px";
        Typography.Default.FontFamily = "Oswald, system-ui,-apple-system, BlinkMacSystemFont, Segoe UI, Helvetica Neue, sans-serif";
        Typography.Default.FontSize = "1rem";
        Typography.H4.FontWeight = 600;
        // Line height 1 sets the line box to the font size, so multi-line headings H1 to H3 sit
        // tightly.
        Typography.H1.LineHeight = 1;
        Typography.H2.LineHeight = 1;
        Typography.H3.LineHeight = 1;
        Typography.Button.TextTransform = "uppercase";
        Typography.Subtitle1.FontSize = "inherit";
        Typography.H5.FontSize = "1rem";
        Typography.Subtitle2.LineHeight = 1.5;
        // Overline takes the six settings Body1 holds at this point, so overline text matches body
        // text in family, size, line height, letter spacing, transform and weight.
        Typography.Overline.FontFamily = Typography.Body1.FontFamily;
        Typography.Overline.FontSize = Typography.Body1.FontSize;
        Typography.Overline.LineHeight = Typography.Body1.LineHeight;
        Typography.Overline.LetterSpacing = Typography.Body1.LetterSpacing;
        Typography.Overline.TextTransform = Typography.Body1.TextTransform;
        Typography.Overline.FontWeight = Typography.Body1.FontWeight;
        // A fresh `ThemePalette` is assigned, so any palette property not listed in this
        // initializer keeps `ThemePalette`'s own default rather than a value from the base theme's
        // palette.
        Palette = new ThemePalette()
        {
            Background = "#000",
            BackgroundGrey = "#f5f5f5",
            Black = "#1b2330",
            AppbarBackground = "#0c1d23",
            AppbarText = "#fff",
            DrawerBackground = "#142f39",
            DrawerText = "#fff",
            DrawerIcon = "#fff",
            Surface = "#3d4a55",
            Divider = "#dadada",
            DividerLight = "rgba(218,218,218, .7)",
            TextPrimary = "#dadada",
            TextSecondary = "#fff",
            TextTertiary = "#fff",
            Primary = "#FFC800",
            PrimaryContrastText = "#000",
            PrimaryDarken = "#D1A402",
            PrimaryLighten = "rgba(255, 200, 0, 1)",
            Secondary = "#a9669d",
            SecondaryContrastText = "#fff",
            SecondaryDarken = "#824F79",
            SecondaryLighten = "#DC5EC5",
            Tertiary = "#FF3228",
            TertiaryContrastText = "#fff",
            TertiaryDarken = "#D62F27",
            TertiaryLighten = "rgba(255, 50, 40, .6)",
            Dark = "#dadada",
            DarkDarken = "#dadada",
            DarkContrastText = "#dbdbdb",
            DarkLighten = "rgba(0,0,0, .15)",
            Info = "#e6f7ff",
            InfoContrastText = "rgba(0, 0, 0, 0.85)",
            InfoDarken = "#e6f7ff",
            InfoLighten = "#ebf9ff",
            Success = "#007c3e",
            SuccessContrastText = "#fff",
            SuccessDarken = "rgb(25,169,140)",
            SuccessLighten = "#6BD04C",
            Warning = "#ffc107",
            WarningContrastText = "rgba(0, 0, 0, 0.85)",
            WarningDarken = "#D1A402",
            WarningLighten = "rgba(255, 200, 0, .6)",
            Error = "#ff4c4c",
            ErrorContrastText = "#fff",
            ErrorDarken = "#ff2626",
            ErrorLighten = "#ffcebe",
            ActionDisabled = "rgba(16, 16, 16, 0.3)",
            TextDisabled = "rgba(0,0,0, 0.2)",
            ActionDisabledBackground = "rgba(255,255,255, 0.12)",
            ActionDefault = "#FFC800",
            LinesInputs = "#939393",
            TableLines = "rgba(0,0,0, 0.12)",
            TableStriped = "rgba(0, 0, 0, .02)",
            TableHover = "rgba(0, 0, 0, .04)",
            OverlayDark = "rgba(33, 33, 33, .8)",
            OverlayLight = "rgba(0, 0, 0, .1)",
        };
    }

    /// <summary>
    /// The surface gradients end at #3d4a55, matching `Palette.Surface`, and the drawer gradient
    /// ends at #142f39, matching `Palette.DrawerBackground`. The error-lighten value is
    /// `Palette.Error` #ff4c4c (255, 76, 76) at 12% opacity.
    /// </summary>
    public override void SetStyle(StringBuilder themeBuilder)
    {
        themeBuilder.AppendLine("--palette-surface: linear-gradient(180deg, #101416 .43%, #3d4a55 99.62%);");
        themeBuilder.AppendLine("--palette-surface-background: linear-gradient(180deg, #101416 .43%, #3d4a55 99.62%);");
        themeBuilder.AppendLine("--palette-drawer-background: linear-gradient(180deg, #29263a,#142f39);");
        themeBuilder.AppendLine("--palette-error-lighten:rgba(255,76,76,.12);");

        // Base styles are appended after the lines above, so this theme's variables come first in
        // the builder.
        base.SetStyle(themeBuilder);
    }
}
