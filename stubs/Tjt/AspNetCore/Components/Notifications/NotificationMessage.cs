// Stand-in for the in-house framework (Tjt): one notification (toast).
using Tjt.AspNetCore.Components.Alerts;

namespace Tjt.AspNetCore.Components.Notifications;

/// <summary>A notification: its kind, text and optional title.</summary>
public class NotificationMessage
{
    public NotificationMessage(AlertType type, string message, string? title)
    {
        Type    = type;
        Message = message;
        Title   = title;
    }

    public AlertType Type { get; }

    public string Message { get; }

    public string? Title { get; }
}
