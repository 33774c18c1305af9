// Stand-in for the in-house framework (Tjt): access to the application's service provider from outside a component scope.
namespace Tjt;

/// <summary>Gives the provider that Program sets after the host is built (the one "non-scoped" services come from).</summary>
public interface IClientScopeServiceProviderAccessor
{
    IServiceProvider? ServiceProvider { get; }
}
