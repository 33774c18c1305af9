// Stand-in for the in-house framework (Tjt): runs a FluentValidation validator on an EditContext.
using FluentValidation;
using FluentValidation.Internal;
using Microsoft.AspNetCore.Components.Forms;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>
/// Validates the EditContext's model with a FluentValidation validator when the form asks (submit) and when a field
/// changes, and shows the errors as the fields' validation messages. The validator runs synchronously.
/// </summary>
internal sealed class FluentValidationBinding : IDisposable
{
    private readonly EditContext _context;
    private readonly Func<IValidator?> _validator;
    private readonly ValidationMessageStore _messages;

    public FluentValidationBinding(EditContext context, Func<IValidator?> validator)
    {
        _context = context;
        _validator = validator;
        _messages = new ValidationMessageStore(context);
        context.OnValidationRequested += OnValidationRequested;
        context.OnFieldChanged += OnFieldChanged;
    }

    /// <summary>The <c>IValidator&lt;T&gt;</c> registered for the model's type, if any.</summary>
    public static IValidator? Registered(IServiceProvider services, object model) =>
        (IValidator?)services.GetService(typeof(IValidator<>).MakeGenericType(model.GetType()));

    /// <summary>Validates the model (only the parts <paramref name="options"/> selects) and replaces the messages.</summary>
    public bool Validate(Action<ValidationStrategy<object>>? options = null)
    {
        _messages.Clear();
        var errors = Run(options);
        foreach (var error in errors) _messages.Add(ToField(error.PropertyName), error.ErrorMessage);
        _context.NotifyValidationStateChanged();
        return errors.Count == 0;
    }

    private void OnValidationRequested(object? sender, ValidationRequestedEventArgs e) => Validate();

    private void OnFieldChanged(object? sender, FieldChangedEventArgs e)
    {
        _messages.Clear(e.FieldIdentifier);
        foreach (var error in Run(null).Where(error => ToField(error.PropertyName).Equals(e.FieldIdentifier)))
            _messages.Add(e.FieldIdentifier, error.ErrorMessage);
        _context.NotifyValidationStateChanged();
    }

    private List<FluentValidation.Results.ValidationFailure> Run(Action<ValidationStrategy<object>>? options)
    {
        if (_validator() is not { } validator) return [];
        var context = options is null
            ? new ValidationContext<object>(_context.Model)
            : ValidationContext<object>.CreateWithOptions(_context.Model, options);
        return validator.Validate(context).Errors;
    }

    /// <summary>Maps a property path such as <c>BirthDay.Year</c> to the field of the nested object.</summary>
    private FieldIdentifier ToField(string path)
    {
        var model = _context.Model;
        var parts = path.Split('.');
        foreach (var part in parts[..^1])
        {
            var next = model.GetType().GetProperty(part)?.GetValue(model);
            if (next is null || next.GetType().IsValueType) return new FieldIdentifier(_context.Model, path);
            model = next;
        }
        return new FieldIdentifier(model, parts[^1]);
    }

    public void Dispose()
    {
        _context.OnValidationRequested -= OnValidationRequested;
        _context.OnFieldChanged -= OnFieldChanged;
    }
}
