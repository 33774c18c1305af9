// Stand-in for the in-house framework (Tjt): named in-memory caches.
using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Memory;

namespace Tjt.Caching;

/// <summary>Gives the cache of a name; the same name gives the same cache.</summary>
public interface ICacheManager
{
    TypedCache<TKey, TValue> GetCache<TKey, TValue>(string name) where TKey : notnull;
}

/// <summary>Named caches over the application's IMemoryCache.</summary>
public class CacheManager : ICacheManager
{
    private readonly IMemoryCache _memoryCache;
    private readonly ConcurrentDictionary<string, object> _caches = new();

    public CacheManager(IMemoryCache memoryCache) => _memoryCache = memoryCache;

    public TypedCache<TKey, TValue> GetCache<TKey, TValue>(string name) where TKey : notnull
        => (TypedCache<TKey, TValue>)_caches.GetOrAdd(name, n => new TypedCache<TKey, TValue>(_memoryCache, n));
}

/// <summary>A cache of values by key; an entry lives for DefaultAbsoluteExpirationRelativeToNow (one hour unless set).</summary>
public class TypedCache<TKey, TValue> where TKey : notnull
{
    private readonly IMemoryCache _memoryCache;
    private readonly string _name;

    public TypedCache(IMemoryCache memoryCache, string name)
    {
        _memoryCache = memoryCache;
        _name        = name;
    }

    public TimeSpan DefaultAbsoluteExpirationRelativeToNow { get; set; } = TimeSpan.FromHours(1);

    /// <summary>The cached value of the key, else the factory's value, which is then cached (a null counts as missing).</summary>
    public async Task<TValue> GetAsync(TKey key, Func<Task<TValue>> factory)
    {
        var cacheKey = (_name, key);
        if (_memoryCache.TryGetValue(cacheKey, out TValue? value) && value is not null)
        {
            return value!;
        }

        value = await factory();
        _memoryCache.Set(cacheKey, value, DefaultAbsoluteExpirationRelativeToNow);
        return value;
    }
}
