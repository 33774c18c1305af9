// Stand-in for the in-house framework (Tjt): the dialog API (show a component as a dialog, close it with a result).
using System.Collections;
using Microsoft.AspNetCore.Components;
using Tjt.AspNetCore.Components;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>
/// Shows a component as a dialog in the <see cref="DialogProvider"/>. The component shown is the one the
/// <see cref="IComponentMapper"/> maps to <typeparamref name="TComponent"/>'s full name, else <typeparamref name="TComponent"/>.
/// </summary>
public interface IDialogService
{
    IDialogReference Show<TComponent>() where TComponent : IComponent;

    IDialogReference Show<TComponent>(string title, DialogOptions options) where TComponent : IComponent;

    IDialogReference Show<TComponent>(string title, DialogParameters? parameters, DialogOptions? options) where TComponent : IComponent;

    Task<IDialogReference> ShowAsync<TComponent>(string title, DialogParameters parameters) where TComponent : IComponent;
}

/// <summary>An open dialog; <see cref="Result"/> completes when it closes.</summary>
public interface IDialogReference
{
    Task<DialogResult> Result { get; }
}

/// <summary>How a dialog closed: with <see cref="Data"/>, or cancelled.</summary>
public class DialogResult
{
    public object? Data { get; init; }

    public bool Cancelled { get; init; }

    public IDialogReference Reference { get; init; } = null!;
}

/// <summary>Parameters given to the component shown as a dialog, by parameter name.</summary>
public class DialogParameters : IEnumerable<KeyValuePair<string, object?>>
{
    private readonly Dictionary<string, object?> _values = new();

    public object? this[string name] { set => _values[name] = value; }

    public void Add(string name, object? value) => _values[name] = value;

    public IEnumerator<KeyValuePair<string, object?>> GetEnumerator() => _values.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    internal IDictionary<string, object> ToDictionary() => _values.ToDictionary(p => p.Key, p => p.Value!);
}

/// <summary>Per-dialog options; unset values take the <see cref="DialogProvider"/>'s defaults.</summary>
public class DialogOptions
{
    public bool FullScreen { get; set; }

    /// <summary>xs, sm, md, lg, xl, or a CSS length.</summary>
    public string? MaxWidth { get; set; }

    /// <summary>CSS classes played when the dialog appears (animate.css); empty for none.</summary>
    public string? TransitionEnter { get; set; }
}

/// <summary>Where dialogs sit on the screen.</summary>
public enum DialogPosition
{
    Center,
}

/// <summary>The open dialog, cascaded to the component shown in it.</summary>
public class DialogInstance
{
    private readonly DialogService _service;
    private readonly TaskCompletionSource<DialogResult> _result = new(TaskCreationOptions.RunContinuationsAsynchronously);

    internal DialogInstance(DialogService service, Type componentType, string title, DialogParameters parameters, DialogOptions options)
    {
        _service = service;
        ComponentType = componentType;
        Title = title;
        Parameters = parameters;
        Options = options;
        Reference = new DialogReference(_result.Task);
    }

    public string Title { get; }

    internal Type ComponentType { get; }

    internal DialogParameters Parameters { get; }

    internal DialogOptions Options { get; }

    internal IDialogReference Reference { get; }

    public Task CloseAsync() => CloseAsync(null);

    public Task CloseAsync(object? result) => Close(new DialogResult { Data = result, Reference = Reference });

    public Task CancelAsync() => Close(new DialogResult { Cancelled = true, Reference = Reference });

    /// <summary>Closes the dialog without a result, as a cancel does.</summary>
    public Task DismissAsync() => CancelAsync();

    private Task Close(DialogResult result)
    {
        if (_service.Remove(this)) _result.TrySetResult(result);
        return Task.CompletedTask;
    }

    private sealed record DialogReference(Task<DialogResult> Result) : IDialogReference;
}

/// <summary>Keeps the open dialogs for the <see cref="DialogProvider"/>.</summary>
internal sealed class DialogService(IComponentMapper mapper) : IDialogService
{
    private readonly List<DialogInstance> _dialogs = new();

    public IReadOnlyList<DialogInstance> Dialogs => _dialogs;

    public event Action? Changed;

    public IDialogReference Show<TComponent>() where TComponent : IComponent => Show<TComponent>(string.Empty, null, null);

    public IDialogReference Show<TComponent>(string title, DialogOptions options) where TComponent : IComponent =>
        Show<TComponent>(title, null, options);

    public IDialogReference Show<TComponent>(string title, DialogParameters? parameters, DialogOptions? options) where TComponent : IComponent
    {
        var type = mapper.GetImplementation(typeof(TComponent).FullName!) ?? typeof(TComponent);
        var dialog = new DialogInstance(this, type, title, parameters ?? new(), options ?? new());
        _dialogs.Add(dialog);
        Changed?.Invoke();
        return dialog.Reference;
    }

    public Task<IDialogReference> ShowAsync<TComponent>(string title, DialogParameters parameters) where TComponent : IComponent =>
        Task.FromResult(Show<TComponent>(title, parameters, null));

    internal bool Remove(DialogInstance dialog)
    {
        if (!_dialogs.Remove(dialog)) return false;
        Changed?.Invoke();
        return true;
    }
}
