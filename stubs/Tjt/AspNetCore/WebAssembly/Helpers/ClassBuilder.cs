// Stand-in for the in-house framework (Tjt): builds a class attribute from conditional CSS classes.
namespace Tjt.AspNetCore.WebAssembly.Helpers;

/// <summary>Collects CSS classes; <see cref="Build"/> joins those whose condition holds.</summary>
public class ClassBuilder
{
    private readonly List<(string Class, Func<bool> When)> _classes = new();

    public ClassBuilder If(string cssClass, Func<bool> when)
    {
        _classes.Add((cssClass, when));
        return this;
    }

    public string Build() => string.Join(' ', _classes.Where(c => !string.IsNullOrWhiteSpace(c.Class) && c.When()).Select(c => c.Class.Trim()));
}
