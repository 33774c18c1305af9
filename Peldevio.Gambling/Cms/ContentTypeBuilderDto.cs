using Peldevio.Gambling.Cms.Models;

namespace Peldevio.Gambling.Cms;

/// <summary>The CMS content types the client knows, by DTO type name ("StandardPageDto").</summary>
public class ContentTypeBuilderDto
{
    private readonly Dictionary<string, Type> _types = new(StringComparer.Ordinal);

    /// <summary>Registers <typeparamref name="T"/> under its type name.</summary>
    public ContentTypeBuilderDto AddType<T>() where T : RoutedContentBaseDto
    {
        _types[typeof(T).Name] = typeof(T);
        return this;
    }

    /// <summary>The type registered under <paramref name="dtoTypeName"/>, or null for an unknown type.</summary>
    public Type? GetModelType(string dtoTypeName) => _types.GetValueOrDefault(dtoTypeName);
}
