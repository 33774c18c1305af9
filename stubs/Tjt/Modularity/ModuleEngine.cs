// Stand-in for the in-house framework (Tjt): loads the modules and runs their lifecycle.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Tjt.Modularity;

/// <summary>The running application's modules.</summary>
public interface IModuleEngine
{
    /// <summary>Runs OnApplicationInitialization of every module, in dependency order.</summary>
    Task InitializeAsync(IServiceProvider serviceProvider);
}

/// <summary>Called once the modules are initialized, before the host runs.</summary>
public interface IModuleStartup
{
    Task StartAsync();
}

/// <summary>Called by the root component after it renders.</summary>
public interface IModuleRender
{
    Task RenderAsync(bool firstRender);
}

/// <summary>Creates the module engine of an application.</summary>
public static class ModuleEngineFactory
{
    /// <summary>
    /// Finds the plug-in modules, the startup module and all they depend on, orders them so that each comes after its
    /// dependencies, runs their ConfigureServices on <paramref name="services"/> and registers the engine
    /// (IModuleEngine, IModuleRender).
    /// </summary>
    public static IModuleEngine Create<TStartupModule>(IServiceCollection services, Action<ModuleCreationOptions>? options = null)
        where TStartupModule : Module
    {
        var creationOptions = new ModuleCreationOptions();
        options?.Invoke(creationOptions);

        var ordered = new List<Type>();
        foreach (var type in creationOptions.PlugInSources.Types.Append(typeof(TStartupModule)))
        {
            Visit(type, ordered, new HashSet<Type>());
        }

        var modules = ordered.Select(t => (Module)Activator.CreateInstance(t)!).ToList();
        var context = new ServiceConfigurationContext(services);
        foreach (var module in modules)
        {
            module.Services = services;
            module.ConfigureServices(context);
        }

        var engine = new ModuleEngine(modules);
        services.AddSingleton<IModuleEngine>(engine);
        services.AddSingleton<IModuleRender>(engine);
        return engine;
    }

    private static void Visit(Type type, List<Type> ordered, HashSet<Type> path)
    {
        if (ordered.Contains(type))
        {
            return;
        }

        if (!path.Add(type))
        {
            throw new InvalidOperationException($"Module {type.FullName} depends on itself.");
        }

        foreach (var dependency in type.GetCustomAttributes<DependsOnAttribute>().SelectMany(a => a.DependedModuleTypes))
        {
            Visit(dependency, ordered, path);
        }

        ordered.Add(type);
    }

    private sealed class ModuleEngine(IReadOnlyList<Module> modules) : IModuleEngine, IModuleStartup, IModuleRender
    {
        public async Task InitializeAsync(IServiceProvider serviceProvider)
        {
            var context = new ApplicationInitializationContext(serviceProvider);
            foreach (var module in modules)
            {
                module.OnApplicationInitialization(context);
                await module.OnApplicationInitializationAsync(context);
            }
        }

        /// <summary>No module of this application has start-up work of its own.</summary>
        public Task StartAsync() => Task.CompletedTask;

        /// <summary>No module of this application has work to do after a render.</summary>
        public Task RenderAsync(bool firstRender) => Task.CompletedTask;
    }
}
