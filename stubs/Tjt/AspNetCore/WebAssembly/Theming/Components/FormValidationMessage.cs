// Stand-in for the in-house framework (Tjt): the validation messages of one form field.
using Microsoft.AspNetCore.Components.Forms;

namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>Shows the validation messages of the field <c>For</c> points at.</summary>
public class FormValidationMessage<TValue> : ValidationMessage<TValue>;
