// Stand-in for the in-house framework (Tjt): extra modules given to the module engine.
namespace Tjt.Modularity.PlugIns;

/// <summary>Module types loaded before the startup module (with their own dependencies).</summary>
public class PlugInSourceList
{
    internal List<Type> Types { get; } = new();

    public void AddTypes(params Type[] moduleTypes) => Types.AddRange(moduleTypes);
}
