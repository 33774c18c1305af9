// Stand-in for the public package ReactiveProperty.Blazor (not served here): the command helper the markup calls.
using System.Windows.Input;

namespace ReactiveProperty.Blazor;

/// <summary>Command state for markup.</summary>
public static class CommandExtensions
{
    /// <summary>True while the command cannot run (an AsyncReactiveCommand is running).</summary>
    public static bool IsDisabled(this ICommand command) => !command.CanExecute(null);
}
