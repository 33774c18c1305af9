// Stand-in for the in-house framework (Tjt): maps names to component types.
using Microsoft.AspNetCore.Components;

namespace Tjt.AspNetCore.Components;

/// <summary>
/// Names to component types: blocks, payment views and games are looked up by name, and a component can be
/// replaced by another (<c>Register&lt;RegisterView, RegisterDialog&gt;()</c> stores RegisterDialog under RegisterView's full name).
/// </summary>
public interface IComponentMapper
{
    void Register<TComponent>(string name) where TComponent : IComponent;

    void Register<TService, TImplementation>() where TImplementation : IComponent;

    Type? GetImplementation(string name);
}
