// Stand-in for the in-house framework (Tjt): options of one notification.
namespace Tjt.AspNetCore.Components.Notifications;

/// <summary>How long a notification stays.</summary>
public class NotificationOptions
{
    public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(5);
}
