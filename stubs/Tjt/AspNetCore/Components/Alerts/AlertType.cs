// Stand-in for the in-house framework (Tjt): the kinds of alert and notification.
namespace Tjt.AspNetCore.Components.Alerts;

/// <summary>How an alert or notification looks.</summary>
public enum AlertType
{
    Success,
    Info,
    Warning,
    Error,
}
