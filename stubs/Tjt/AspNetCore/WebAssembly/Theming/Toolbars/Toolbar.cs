// Stand-in for the in-house framework (Tjt): named toolbars that contributors fill.
using Microsoft.AspNetCore.Components;
using OneOf;

namespace Tjt.AspNetCore.WebAssembly.Theming.Toolbars;

/// <summary>A named toolbar ("Main"...) and its items.</summary>
public class Toolbar
{
    public Toolbar(string name) => Name = name;

    public string Name { get; }

    public List<ToolbarItem> Items { get; } = new();
}

/// <summary>A toolbar item: a render fragment or a component type.</summary>
public class ToolbarItem
{
    public ToolbarItem(OneOf<RenderFragment, Type> component) => Component = component;

    public OneOf<RenderFragment, Type> Component { get; }
}

/// <summary>What a contributor gets: the toolbar being built.</summary>
public interface IToolbarConfigurationContext
{
    Toolbar Toolbar { get; }
}

/// <summary>Adds items to toolbars; registered in DI as IToolbarContributor.</summary>
public interface IToolbarContributor
{
    Task ConfigureToolbarAsync(IToolbarConfigurationContext context);
}

/// <summary>Builds a toolbar from the registered contributors.</summary>
public interface IToolbarManager
{
    Task<Toolbar> GetAsync(string name);
}

/// <summary>Runs every registered IToolbarContributor, in registration order, on a new toolbar.</summary>
public class ToolbarManager : IToolbarManager
{
    private readonly IEnumerable<IToolbarContributor> _contributors;

    public ToolbarManager(IEnumerable<IToolbarContributor> contributors) => _contributors = contributors;

    public async Task<Toolbar> GetAsync(string name)
    {
        var context = new ToolbarConfigurationContext(new Toolbar(name));
        foreach (var contributor in _contributors)
        {
            await contributor.ConfigureToolbarAsync(context);
        }

        return context.Toolbar;
    }

    private sealed record ToolbarConfigurationContext(Toolbar Toolbar) : IToolbarConfigurationContext;
}
