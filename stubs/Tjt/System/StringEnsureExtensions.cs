// Stand-in for the in-house framework (Tjt): string helpers the maker placed in namespace System.
namespace System;

/// <summary>Adds a leading or trailing character when it is missing.</summary>
public static class StringEnsureExtensions
{
    public static string EnsureEndsWith(this string value, char c) => value.EndsWith(c) ? value : value + c;

    public static string EnsureStartsWith(this string value, char c) => value.StartsWith(c) ? value : c + value;
}
