// Stand-in for the in-house framework (Tjt): holds the current theme and tells its watchers when it changes.
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Tjt.AspNetCore.WebAssembly.Theming;

/// <summary>The current theme; raises <see cref="INotifyPropertyChanged.PropertyChanged"/> when it changes.</summary>
public interface IThemeManager : INotifyPropertyChanged
{
    Theme CurrentTheme { get; }

    Task InitializeAsync();
}

/// <summary>Picks the theme named by <see cref="ThemingOptions.DefaultThemeName"/> (else the first registered one).</summary>
internal sealed class ThemeManager(IServiceProvider services, IOptions<ThemingOptions> options) : IThemeManager
{
    private Theme? _current;

    public event PropertyChangedEventHandler? PropertyChanged;

    public Theme CurrentTheme => _current ??= Resolve();

    public Task InitializeAsync()
    {
        var theme = Resolve();
        if (!ReferenceEquals(theme, _current))
        {
            _current = theme;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentTheme)));
        }
        return Task.CompletedTask;
    }

    private Theme Resolve()
    {
        var o = options.Value;
        var type = o.Themes.FirstOrDefault(t => ThemeNameAttribute.Of(t) == o.DefaultThemeName) ?? o.Themes.FirstOrDefault();
        return type is null ? new Theme() : (Theme)ActivatorUtilities.GetServiceOrCreateInstance(services, type);
    }
}
