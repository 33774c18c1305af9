// Stand-in for the in-house framework (Tjt): the page alert service behind BaseDomComponent.AlertManager.
using Microsoft.AspNetCore.Components;

namespace Tjt.AspNetCore.Components.Alerts;

/// <summary>Holds the alerts of the current page; they are cleared when the player navigates to another page.</summary>
public class AlertManager : IDisposable
{
    private readonly NavigationManager _navigationManager;

    public AlertManager(NavigationManager navigationManager)
    {
        _navigationManager = navigationManager;
        _navigationManager.LocationChanged += OnLocationChanged;
    }

    public AlertList Alerts { get; } = new();

    private void OnLocationChanged(object? sender, Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs e) => Alerts.Clear();

    public void Dispose() => _navigationManager.LocationChanged -= OnLocationChanged;
}
