// Stand-in for the in-house framework (Tjt): a named menu ("Main", "User").
namespace Tjt.AspNetCore.WebAssembly.Theming.Navigation;

/// <summary>A named menu and its items.</summary>
public class ApplicationMenu
{
    public ApplicationMenu(string name) => Name = name;

    public string Name { get; }

    public List<ApplicationMenuItem> Items { get; } = new();

    public ApplicationMenu AddItem(ApplicationMenuItem item)
    {
        Items.Add(item);
        return this;
    }
}
