// Stand-in for the in-house framework (Tjt): a value handed to a template.
namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>Holds the value a template shows (the selected value of a <see cref="Select{TItem,TValue}"/>).</summary>
public class ObjectAccessor<T>(T value)
{
    public T Value { get; } = value;
}
