// Stand-in for the in-house framework (Tjt): the maker's enum helper (namespace System.Extensions).
namespace System.Extensions;

/// <summary>Flag helpers.</summary>
public static class EnumExtensions
{
    /// <summary>True when more than one bit of a [Flags] value is set.</summary>
    public static bool MoreThanOneFlag(this Enum value)
    {
        var bits = Convert.ToUInt64(value);
        return (bits & (bits - 1)) != 0;
    }
}
