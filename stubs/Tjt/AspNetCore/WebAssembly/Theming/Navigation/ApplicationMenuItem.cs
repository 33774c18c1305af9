// Stand-in for the in-house framework (Tjt): an entry of a menu.
using Microsoft.AspNetCore.Components;
using OneOf;

namespace Tjt.AspNetCore.WebAssembly.Theming.Navigation;

/// <summary>
/// A menu entry: name, text, link, icon (CSS class or SVG path, or a render fragment) and children. An item with
/// state checkers is shown only when they all pass (see RequireAuthenticated).
/// </summary>
public class ApplicationMenuItem
{
    /// <param name="cssClass">Also used as the icon's SVG view box by the menus.</param>
    public ApplicationMenuItem(string name, string displayName, string url, string icon, int order = 1000,
        object? customData = null, string? target = null, string? cssClass = null)
    {
        Name        = name;
        DisplayName = displayName;
        Url         = url;
        Icon        = icon;
        Order       = order;
        CssClass    = cssClass;
    }

    public ApplicationMenuItem(string name, string displayName, string url, RenderFragment icon)
    {
        Name        = name;
        DisplayName = displayName;
        Url         = url;
        Icon        = icon;
    }

    public string Name { get; }

    public string DisplayName { get; }

    public string Url { get; }

    public OneOf<string, RenderFragment> Icon { get; }

    public int Order { get; } = 1000;

    public string? CssClass { get; }

    /// <summary>A component that renders the item instead of the menu's own markup (none in this code).</summary>
    public OneOf<RenderFragment, Type> Component { get; }

    public Func<bool> Visible { get; set; } = () => true;

    public bool IsDisabled { get; set; }

    public List<ApplicationMenuItem> Items { get; } = new();

    public bool IsLeaf => Items.Count == 0;

    /// <summary>Conditions on the current services that must all hold for the item to be shown.</summary>
    public List<Func<IServiceProvider, bool>> StateCheckers { get; } = new();

    public ApplicationMenuItem AddItem(ApplicationMenuItem item)
    {
        Items.Add(item);
        return this;
    }
}
