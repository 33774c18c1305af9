// Stand-in for the in-house framework (Tjt): the size of the browser window.
using System.Text.RegularExpressions;

namespace Tjt.AspNetCore.Components.Web.BrowserWindowSize;

/// <summary>The window's inner width and height in CSS pixels.</summary>
public partial class BrowserWindowSize
{
    public int Width { get; set; }

    public int Height { get; set; }

    /// <summary>
    /// Evaluates a media query of (min-|max-)(width|height) features joined with "and", such as
    /// "(max-width: 479.98px)", against this size.
    /// </summary>
    public bool MatchMedia(string query) => FeatureRegex().Matches(query).All(m =>
    {
        var size  = m.Groups["dim"].Value == "width" ? Width : Height;
        var limit = double.Parse(m.Groups["value"].Value, System.Globalization.CultureInfo.InvariantCulture);
        return m.Groups["op"].Value switch
        {
            "min" => size >= limit,
            "max" => size <= limit,
            _     => size == limit,
        };
    });

    [GeneratedRegex(@"\(\s*(?:(?<op>min|max)-)?(?<dim>width|height)\s*:\s*(?<value>[\d.]+)px\s*\)")]
    private static partial Regex FeatureRegex();
}
