// Stand-in for the in-house framework (Tjt): what modules get in their lifecycle methods.
using Microsoft.Extensions.DependencyInjection;
using Tjt.Modularity.PlugIns;

namespace Tjt.Modularity;

/// <summary>Given to ConfigureServices: the services being registered.</summary>
public class ServiceConfigurationContext
{
    public ServiceConfigurationContext(IServiceCollection services) => Services = services;

    public IServiceCollection Services { get; }
}

/// <summary>Given to OnApplicationInitialization: the built service provider.</summary>
public class ApplicationInitializationContext
{
    public ApplicationInitializationContext(IServiceProvider serviceProvider) => ServiceProvider = serviceProvider;

    public IServiceProvider ServiceProvider { get; }
}

/// <summary>Options of the module engine: modules to load besides the startup module and its dependencies.</summary>
public class ModuleCreationOptions
{
    public PlugInSourceList PlugInSources { get; } = new();
}
