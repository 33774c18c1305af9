// Stand-in for the in-house framework (Tjt): the themes an application offers and the one it starts with.
namespace Tjt.AspNetCore.WebAssembly.Theming;

/// <summary>Theme types (resolved from the services) and the <see cref="ThemeNameAttribute"/> name of the default one.</summary>
public class ThemingOptions
{
    public ThemeTypeList Themes { get; } = new();

    public string? DefaultThemeName { get; set; }
}

/// <summary>The registered theme types.</summary>
public class ThemeTypeList : List<Type>
{
    public void Add<TTheme>() where TTheme : Theme => Add(typeof(TTheme));
}
