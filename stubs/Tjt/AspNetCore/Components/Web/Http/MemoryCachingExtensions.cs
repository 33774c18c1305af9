// Stand-in for the in-house framework (Tjt): caching of Flurl responses in memory.
using System.Net;
using Flurl.Http;
using Microsoft.Extensions.Caching.Memory;
using Tjt.AspNetCore.WebAssembly.Http.Client;

namespace Tjt.AspNetCore.Components.Web.Http;

/// <summary>
/// Serves the same request (verb, URL, bearer token and body) from memory while the entry lives; only successful
/// answers are kept.
/// </summary>
public static class MemoryCachingExtensions
{
    public static IFlurlRequest ApplyMemoryCaching(this IFlurlRequest request, MemoryCacheEntryOptions options)
    {
        var client = request.Client as CachingFlurlClient
                     ?? throw new InvalidOperationException("ApplyMemoryCaching needs a request made by IHttpClientProxy.");

        request.Client = new FlurlClient(new HttpClient(new MemoryCachingHandler(client.HttpClient, client.Cache, options)));
        return request;
    }

    private sealed class MemoryCachingHandler(HttpClient inner, IMemoryCache cache, MemoryCacheEntryOptions options) : HttpMessageHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content is null ? string.Empty : await request.Content.ReadAsStringAsync(cancellationToken);
            var key  = $"Tjt.Http|{request.Method}|{request.RequestUri}|{request.Headers.Authorization}|{body}";

            if (!cache.TryGetValue(key, out CachedResponse? cached))
            {
                // The message itself cannot go through a second HttpClient, so a copy is sent.
                var copy = new HttpRequestMessage(request.Method, request.RequestUri) { Content = request.Content, Version = request.Version };
                foreach (var header in request.Headers)
                {
                    copy.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }

                var response = await inner.SendAsync(copy, cancellationToken);
                if (!response.IsSuccessStatusCode)
                {
                    return response;
                }

                cached = new CachedResponse(response.StatusCode, response.Headers.ToList(), response.Content.Headers.ToList(),
                    await response.Content.ReadAsByteArrayAsync(cancellationToken));
                cache.Set(key, cached, options);
            }

            return cached!.ToResponse(request);
        }
    }

    private sealed record CachedResponse(
        HttpStatusCode StatusCode,
        List<KeyValuePair<string, IEnumerable<string>>> Headers,
        List<KeyValuePair<string, IEnumerable<string>>> ContentHeaders,
        byte[] Content)
    {
        public HttpResponseMessage ToResponse(HttpRequestMessage request)
        {
            var response = new HttpResponseMessage(StatusCode) { RequestMessage = request, Content = new ByteArrayContent(Content) };
            foreach (var header in Headers)
            {
                response.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            foreach (var header in ContentHeaders)
            {
                response.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return response;
        }
    }
}
