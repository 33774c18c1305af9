// Stand-in for the in-house framework (Tjt): the name-to-component table.
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Components;

namespace Tjt.AspNetCore.Components;

/// <summary>A later registration under the same name replaces the earlier one.</summary>
public class ComponentMapper : IComponentMapper
{
    private readonly ConcurrentDictionary<string, Type> _components = new();

    public void Register<TComponent>(string name) where TComponent : IComponent => _components[name] = typeof(TComponent);

    public void Register<TService, TImplementation>() where TImplementation : IComponent => _components[typeof(TService).FullName!] = typeof(TImplementation);

    public Type? GetImplementation(string name) => _components.GetValueOrDefault(name);
}
