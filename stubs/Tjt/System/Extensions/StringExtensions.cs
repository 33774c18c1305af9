// Stand-in for the in-house framework (Tjt): the maker's string helpers (namespace System.Extensions).
using System.Globalization;
using System.Text.Json;

namespace System.Extensions;

/// <summary>String helpers.</summary>
public static class StringExtensions
{
    public static bool IIsNullOrEmpty(this string? value) => string.IsNullOrEmpty(value);

    public static bool IIsNullOrWhiteSpace(this string? value) => string.IsNullOrWhiteSpace(value);

    /// <summary>Upper-cases the first character and leaves the rest as it is.</summary>
    public static string ToPascalCase(this string value, bool useCurrentCulture = false)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        var first = useCurrentCulture ? char.ToUpper(value[0], CultureInfo.CurrentCulture) : char.ToUpperInvariant(value[0]);
        return first + value[1..];
    }

    /// <summary>"PragmaticPlay" and "Pragmatic Play" both give "pragmatic_play".</summary>
    public static string ToSnakeCase(this string value) => string.IsNullOrEmpty(value) ? value : JsonNamingPolicy.SnakeCaseLower.ConvertName(value);

    /// <summary>The first <paramref name="length"/> characters.</summary>
    public static string Left(this string value, int length) => value.Length <= length ? value : value[..length];

    /// <summary>The last <paramref name="length"/> characters.</summary>
    public static string TruncateFromBeginning(this string value, int length) => value.Length <= length ? value : value[^length..];

    public static bool OrdinalEquals(this string? value, string? other, bool ignoreCase)
        => string.Equals(value, other, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);

    public static T ConvertTo<T>(this string value) where T : struct
        => (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
}
