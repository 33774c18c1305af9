// Stand-in for the in-house framework (Tjt): builds a style attribute from conditional declarations.
namespace Tjt.AspNetCore.WebAssembly.Helpers;

/// <summary>Collects CSS declarations; <see cref="Build"/> joins those whose condition holds.</summary>
public class StyleBuilder
{
    private readonly List<(Func<string> Css, Func<bool> When)> _styles = new();

    /// <summary>Adds raw declarations, such as "position:fixed;top:0".</summary>
    public StyleBuilder If(string css, Func<bool> when)
    {
        _styles.Add((() => css, when));
        return this;
    }

    /// <summary>Adds "property:value"; the value is read only when the condition holds.</summary>
    public StyleBuilder GetIf(string property, Func<string> value, Func<bool> when)
    {
        _styles.Add((() => $"{property}:{value()}", when));
        return this;
    }

    public string Build() => string.Join(';', _styles.Where(s => s.When()).Select(s => s.Css().Trim().TrimEnd(';')).Where(s => s.Length > 0));
}
