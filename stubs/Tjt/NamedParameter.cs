// Stand-in for the in-house framework (Tjt): a name and a value, as the code builds and reads them.
namespace Tjt;

/// <summary>A named string value.</summary>
public class NamedParameter
{
    public NamedParameter() { }

    public NamedParameter(string name, string value)
    {
        Name  = name;
        Value = value;
    }

    public string Name { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;
}
