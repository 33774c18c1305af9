// Stand-in for the in-house framework (Tjt): FluentValidation for an EditForm, with the validator registered for the model's type.
using FluentValidation.Internal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>
/// Placed in an EditForm, validates its model with the <c>IValidator&lt;T&gt;</c> registered for the model's type
/// (nothing when none is); <see cref="Validate"/> validates a chosen part on demand.
/// </summary>
public class FluentValidationValidator : ComponentBase, IDisposable
{
    private FluentValidationBinding? _binding;

    [CascadingParameter] private EditContext? EditContext { get; set; }

    [Inject] private IServiceProvider Services { get; set; } = null!;

    protected override void OnInitialized()
    {
        var context = EditContext ?? throw new InvalidOperationException($"{nameof(FluentValidationValidator)} must be inside an EditForm.");
        _binding = new FluentValidationBinding(context, () => FluentValidationBinding.Registered(Services, context.Model));
    }

    /// <summary>Validates what <paramref name="options"/> selects (e.g. <c>IncludeProperties</c>); true when valid.</summary>
    public bool Validate(Action<ValidationStrategy<object>> options) => _binding!.Validate(options);

    public void Dispose() => _binding?.Dispose();
}
