// Stand-in for the in-house framework (Tjt): keeps the shown notifications and removes each after its duration.
using Tjt.AspNetCore.Components.Alerts;

namespace Tjt.AspNetCore.Components.Notifications;

/// <summary>The list of notifications the Notification component shows.</summary>
public class NotificationService : INotificationService
{
    private readonly List<NotificationMessage> _items = new();

    public IReadOnlyList<NotificationMessage> Items
    {
        get
        {
            lock (_items)
            {
                return _items.ToList();
            }
        }
    }

    public event Action? Changed;

    public Task Success(string message, string? title = null, Action<NotificationOptions>? configure = null) => Show(AlertType.Success, message, title, configure);

    public Task Info(string message, string? title = null, Action<NotificationOptions>? configure = null) => Show(AlertType.Info, message, title, configure);

    public Task Warn(string message, string? title = null, Action<NotificationOptions>? configure = null) => Show(AlertType.Warning, message, title, configure);

    public Task Error(string message, string? title = null, Action<NotificationOptions>? configure = null) => Show(AlertType.Error, message, title, configure);

    private Task Show(AlertType type, string message, string? title, Action<NotificationOptions>? configure)
    {
        var options = new NotificationOptions();
        configure?.Invoke(options);

        var notification = new NotificationMessage(type, message, title);
        lock (_items)
        {
            _items.Add(notification);
        }

        Changed?.Invoke();
        _ = RemoveLaterAsync(notification, options.Duration);

        return Task.CompletedTask;
    }

    private async Task RemoveLaterAsync(NotificationMessage notification, TimeSpan delay)
    {
        await Task.Delay(delay);
        lock (_items)
        {
            _items.Remove(notification);
        }

        Changed?.Invoke();
    }
}
