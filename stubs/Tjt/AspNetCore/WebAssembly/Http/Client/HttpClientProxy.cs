// Stand-in for the in-house framework (Tjt): IHttpClientProxy over the HttpClient registered in DI.
using System.Net.Http.Headers;
using System.Text.Json;
using Flurl;
using Flurl.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Tjt.AspNetCore.WebAssembly.Authorization;
using Tjt.Pipelines;

namespace Tjt.AspNetCore.WebAssembly.Http.Client;

/// <summary>
/// Builds each request on the remote service's base URL (a relative one is resolved against the HttpClient's base
/// address), adds the bearer token when there is one, and on a failed call runs the registered
/// IPipelineHandler&lt;FlurlCall&gt;s. A handler that marks the call handled and puts its own exception in
/// <see cref="FlurlCall.Exception"/> has that exception thrown; one that only marks it handled lets the response through.
/// Otherwise an answer with the error envelope throws <see cref="RemoteCallException"/>, and any other failure stays a
/// FlurlHttpException.
/// </summary>
public class HttpClientProxy : IHttpClientProxy
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    private readonly HttpClient _httpClient;
    private readonly CachingFlurlClient _client;
    private readonly IServerUrlProvider _serverUrlProvider;
    private readonly ITokenProvider _tokenProvider;
    private readonly IServiceProvider _serviceProvider;

    public HttpClientProxy(HttpClient httpClient, IMemoryCache memoryCache, IServerUrlProvider serverUrlProvider,
        ITokenProvider tokenProvider, IServiceProvider serviceProvider)
    {
        _httpClient        = httpClient;
        _client            = new CachingFlurlClient(httpClient, memoryCache);
        _serverUrlProvider = serverUrlProvider;
        _tokenProvider     = tokenProvider;
        _serviceProvider   = serviceProvider;
    }

    public IFlurlRequest Request(string path) => Request(path, "Default");

    public IFlurlRequest Request(string path, string clientName)
    {
        var baseUrl = new Uri(_httpClient.BaseAddress!, _serverUrlProvider.GetConfiguration(clientName).BaseUrl).ToString();
        var request = new FlurlRequest(Url.Combine(baseUrl, path)) { Client = _client };

        return request.BeforeCall(AddBearerTokenAsync).OnError(HandleErrorAsync);
    }

    private async Task AddBearerTokenAsync(FlurlCall call)
    {
        var token = await _tokenProvider.RequestAccessToken();
        if (!string.IsNullOrEmpty(token))
        {
            call.HttpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
    }

    private async Task HandleErrorAsync(FlurlCall call)
    {
        var original = call.Exception;

        Func<FlurlCall, Task<FlurlCall>> next = Task.FromResult;
        foreach (var handler in _serviceProvider.GetServices<IPipelineHandler<FlurlCall>>().Reverse())
        {
            var rest = next;
            next = c => handler.HandleAsync(c, rest);
        }

        await next(call);

        if (call.ExceptionHandled)
        {
            if (call.Exception is not null && !ReferenceEquals(call.Exception, original))
            {
                throw call.Exception;
            }

            return;
        }

        if (call.Response is not null && await ReadErrorAsync(call.Response) is { } error)
        {
            throw new RemoteCallException(error, original);
        }
    }

    private static async Task<RemoteServiceErrorInfo?> ReadErrorAsync(IFlurlResponse response)
    {
        try
        {
            return JsonSerializer.Deserialize<RemoteServiceErrorResponse>(await response.GetStringAsync(), JsonOptions)?.Error;
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
