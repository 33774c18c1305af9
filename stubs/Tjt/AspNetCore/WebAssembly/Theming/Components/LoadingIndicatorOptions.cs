// Stand-in for the in-house framework (Tjt): application-wide settings of the LoadingIndicator.
namespace Tjt.AspNetCore.WebAssembly.Theming.Components;

/// <summary>Settings of every <see cref="LoadingIndicator"/>.</summary>
public class LoadingIndicatorOptions
{
    /// <summary>CSS classes of the layer shown over loaded content while it reloads.</summary>
    public string? OverlayClass { get; set; }
}
