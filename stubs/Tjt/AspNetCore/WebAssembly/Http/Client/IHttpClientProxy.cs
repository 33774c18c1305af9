// Stand-in for the in-house framework (Tjt): Flurl requests on the named remote services.
using Flurl.Http;

namespace Tjt.AspNetCore.WebAssembly.Http.Client;

/// <summary>Starts Flurl requests on a remote service: the default one, "Api", "cms"...</summary>
public interface IHttpClientProxy
{
    IFlurlRequest Request(string path);

    IFlurlRequest Request(string path, string clientName);
}
