// Stand-in for the in-house framework (Tjt): the application configuration, loaded once from the server.
namespace Tjt.AspNetCore.WebAssembly.ApplicationConfigurations;

/// <summary>Gives the application configuration, loading it on first use.</summary>
public interface ICachedApplicationConfigurationClient
{
    Task<ApplicationConfigurationDto> GetAsync();
}
