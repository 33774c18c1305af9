// Stand-in for the in-house framework (Tjt): holds the application's service provider.
namespace Tjt.AspNetCore.Components.Web.DependencyInjection;

/// <summary>Program sets <see cref="ServiceProvider"/> to the host's services once the host is built.</summary>
public class ComponentsClientScopeServiceProviderAccessor : IClientScopeServiceProviderAccessor
{
    public IServiceProvider? ServiceProvider { get; set; }
}
