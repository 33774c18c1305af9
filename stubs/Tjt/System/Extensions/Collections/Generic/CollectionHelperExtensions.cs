// Stand-in for the in-house framework (Tjt): the maker's collection helpers (namespace System.Extensions.Collections.Generic).
namespace System.Extensions.Collections.Generic;

/// <summary>Collection helpers.</summary>
public static class CollectionHelperExtensions
{
    /// <summary>Filters only when <paramref name="condition"/> is true.</summary>
    public static IEnumerable<T> WhereIIf<T>(this IEnumerable<T> source, bool condition, Func<T, bool> predicate)
        => condition ? source.Where(predicate) : source;

    /// <summary>Adds each item that no item already in the collection equals.</summary>
    public static void AddIfNotContains<T>(this ICollection<T> source, IEnumerable<T> items, Func<T, T, bool> equals)
    {
        foreach (var item in items)
        {
            if (!source.Any(existing => equals(existing, item)))
            {
                source.Add(item);
            }
        }
    }

    public static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> source) => source.Select((item, index) => (item, index));

    public static string JoinAsString(this IEnumerable<string> source, string separator) => string.Join(separator, source);

    public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        => dictionary.TryGetValue(key, out var value) ? value : defaultValue;
}
