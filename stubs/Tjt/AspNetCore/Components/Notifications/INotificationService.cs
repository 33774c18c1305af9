// Stand-in for the in-house framework (Tjt): the notification (toast) service behind BaseDomComponent.NotificationService.
namespace Tjt.AspNetCore.Components.Notifications;

/// <summary>Shows notifications; each goes away after its Duration (5 seconds unless configured).</summary>
public interface INotificationService
{
    IReadOnlyList<NotificationMessage> Items { get; }

    event Action? Changed;

    Task Success(string message, string? title = null, Action<NotificationOptions>? configure = null);

    Task Info(string message, string? title = null, Action<NotificationOptions>? configure = null);

    Task Warn(string message, string? title = null, Action<NotificationOptions>? configure = null);

    Task Error(string message, string? title = null, Action<NotificationOptions>? configure = null);
}
