// Stand-in for the in-house framework (Tjt): one alert shown on the page.
namespace Tjt.AspNetCore.Components.Alerts;

/// <summary>An alert: its kind and text.</summary>
public class AlertMessage
{
    public AlertMessage(AlertType type, string message)
    {
        Type    = type;
        Message = message;
    }

    public AlertType Type { get; }

    public string Message { get; }
}
