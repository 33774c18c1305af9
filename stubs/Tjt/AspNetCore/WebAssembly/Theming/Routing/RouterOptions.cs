// Stand-in for the in-house framework (Tjt): the assemblies the application's router looks for pages in.
using System.Reflection;

namespace Tjt.AspNetCore.WebAssembly.Theming.Routing;

/// <summary>Router assemblies, configured by the modules and read by the App component.</summary>
public class RouterOptions
{
    public Assembly? AppAssembly { get; set; }

    public List<Assembly> AdditionalAssemblies { get; } = new();
}
