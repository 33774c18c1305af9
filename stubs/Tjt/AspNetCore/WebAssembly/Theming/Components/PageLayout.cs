// Stand-in for the in-house framework (Tjt): what the current page contributes to the layout (breadcrumbs, toolbar items, title).
using Reactive.Bindings;
using Tjt.AspNetCore.WebAssembly.Theming.Toolbars;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>The current page's breadcrumbs, toolbar items and title, shared by the page and the layout (scoped).</summary>
public class PageLayout
{
    public List<BreadcrumbItem> BreadcrumbItems { get; } = new();

    public List<PageToolbarItem> ToolbarItems { get; } = new();

    public ReactivePropertySlim<string?> Title { get; } = new();
}

/// <summary>One breadcrumb: text, optional link and icon.</summary>
public class BreadcrumbItem(string text, string? url = null, string? icon = null)
{
    public string Text { get; } = text;

    public string? Url { get; } = url;

    public string? Icon { get; } = icon;
}

/// <summary>Whether a page header draws the breadcrumbs and the page toolbar (else the layout takes the toolbar items).</summary>
public class PageHeaderOptions
{
    public bool RenderBreadcrumbs { get; set; } = true;

    public bool RenderToolbar { get; set; } = true;
}
