// Stand-in for the in-house framework (Tjt): the Flurl client of IHttpClientProxy, with the memory cache ApplyMemoryCaching uses.
using Flurl.Http;
using Microsoft.Extensions.Caching.Memory;

namespace Tjt.AspNetCore.WebAssembly.Http.Client;

/// <summary>A Flurl client over the DI HttpClient that also carries the application's memory cache.</summary>
public class CachingFlurlClient : FlurlClient
{
    public CachingFlurlClient(HttpClient httpClient, IMemoryCache cache) : base(httpClient)
    {
        Cache = cache;
    }

    public IMemoryCache Cache { get; }
}
