// Stand-in for the in-house framework (Tjt): a module of the application.
using Microsoft.Extensions.DependencyInjection;

namespace Tjt.Modularity;

/// <summary>
/// A part of the application. Modules run in dependency order (<see cref="DependsOnAttribute"/>):
/// <see cref="ConfigureServices"/> before the service provider is built, <see cref="OnApplicationInitialization"/> after.
/// A module registers what it contributes (IMenuContributor, IToolbarContributor, IPipelineHandler&lt;FlurlCall&gt;...)
/// in <c>context.Services</c>.
/// </summary>
public abstract class Module
{
    internal IServiceCollection Services { get; set; } = null!;

    public virtual void ConfigureServices(ServiceConfigurationContext context)
    {
    }

    public virtual void OnApplicationInitialization(ApplicationInitializationContext context)
    {
    }

    /// <summary>Asynchronous initialization of the framework's own modules; runs after <see cref="OnApplicationInitialization"/>.</summary>
    internal virtual Task OnApplicationInitializationAsync(ApplicationInitializationContext context) => Task.CompletedTask;

    /// <summary>Configures options of <typeparamref name="TOptions"/> (services.Configure).</summary>
    protected void Configure<TOptions>(Action<TOptions> configure) where TOptions : class => Services.Configure(configure);
}
