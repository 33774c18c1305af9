// Stand-in for the in-house framework (Tjt): the application version, for cache-busting script URLs.
using System.Reflection;

namespace Tjt.AspNetCore.Components.Web.JSInterop;

/// <summary>Gives the version of the running application.</summary>
public interface IVersionProvider
{
    string Version { get; }
}

/// <summary>The informational version of the entry assembly.</summary>
public class VersionProvider : IVersionProvider
{
    public string Version { get; } = (Assembly.GetEntryAssembly() ?? typeof(VersionProvider).Assembly)
        .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "1.0.0";
}
