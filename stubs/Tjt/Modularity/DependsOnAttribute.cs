// Stand-in for the in-house framework (Tjt): the modules a module needs.
namespace Tjt.Modularity;

/// <summary>The modules that must run before this one.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class DependsOnAttribute : Attribute
{
    public DependsOnAttribute(params Type[] dependedModuleTypes) => DependedModuleTypes = dependedModuleTypes;

    public Type[] DependedModuleTypes { get; }
}
