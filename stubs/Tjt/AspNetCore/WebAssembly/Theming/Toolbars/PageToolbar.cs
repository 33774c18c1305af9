// Stand-in for the in-house framework (Tjt): the toolbar a page shows in its header.
namespace Tjt.AspNetCore.WebAssembly.Theming.Toolbars;

/// <summary>The items a page puts in its header toolbar.</summary>
public class PageToolbar
{
    public List<PageToolbarItem> Items { get; } = new();
}

/// <summary>A page toolbar item: a component type and the parameters it is rendered with.</summary>
public class PageToolbarItem
{
    public PageToolbarItem(Type componentType, IEnumerable<KeyValuePair<string, object>>? arguments = null)
    {
        ComponentType = componentType;
        Arguments     = arguments;
    }

    public Type ComponentType { get; }

    public IEnumerable<KeyValuePair<string, object>>? Arguments { get; }
}

/// <summary>Gives the items of a page toolbar.</summary>
public interface IPageToolbarManager
{
    Task<IEnumerable<PageToolbarItem>> GetItemsAsync(PageToolbar toolbar);
}

/// <summary>Gives the toolbar's own items.</summary>
public class PageToolbarManager : IPageToolbarManager
{
    public Task<IEnumerable<PageToolbarItem>> GetItemsAsync(PageToolbar toolbar) => Task.FromResult<IEnumerable<PageToolbarItem>>(toolbar.Items.ToList());
}
