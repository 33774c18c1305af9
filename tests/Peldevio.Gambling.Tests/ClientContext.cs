using Bunit;
using Microsoft.AspNetCore.Components.Infrastructure;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.AspNetCore.Components.WebAssembly.Services;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Peldevio.Gambling.Customers.Dtos;
using Peldevio.Gambling.Services;
using Tjt.AspNetCore.Components.WebAssembly;
using Tjt.Modularity;
using Garnotix = Peldevio.Gambling.Public.Themes.Garnotix;

namespace Peldevio.Gambling.Tests;

/// <summary>
/// The stand-in server, in process; one per test class.
/// </summary>
public sealed class ServerFixture : WebApplicationFactory<Program>
{
    /// <summary>The server's in-memory state, for what only a test may do (such as crediting an account).</summary>
    public GamblingServer.GamblingStore Store => Services.GetRequiredService<GamblingServer.GamblingStore>();
}

/// <summary>
/// A browser session of the client: its services built as Program.Main builds them, with the client's own
/// appsettings.json, its HTTP going to the in-process server, and bUnit rendering its components.
/// </summary>
public class ClientContext : BunitContext
{
    public ClientContext(ServerFixture server)
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        // bUnit's stand-ins for the authorization services give way to the real ones the framework registers.
        Services.RemoveAll<IAuthorizationService>();
        Services.RemoveAll<IAuthorizationPolicyProvider>();
        var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "client-appsettings.json")).Build();
        var http = server.CreateClient();

        Services.AddSingleton<IConfiguration>(configuration);
        Services.AddLogging();
        Services.AddScoped(_ => http);
        // What the WebAssembly host registers itself.
        Services.AddSingleton<LazyAssemblyLoader>();
        Services.AddSingleton<ComponentStatePersistenceManager>();
        Services.AddSingleton(sp => sp.GetRequiredService<ComponentStatePersistenceManager>().State);
        var application = Garnotix.Program.CreateApplication(Services, options =>
            options.PlugInSources.AddTypes(typeof(AspNetCoreComponentsWebAssemblyModule)));
        Garnotix.Program.InitializeApplicationAsync(Services, application).GetAwaiter().GetResult();
    }

    /// <summary>Signs the player in as the sign-in dialog does, through the client's own auth service.</summary>
    public Task SignInAsync(string userName, string password)
        => Services.GetRequiredService<IAuthService>().SignInAsync(new LoginDto(userName, password, false), null!);
}
