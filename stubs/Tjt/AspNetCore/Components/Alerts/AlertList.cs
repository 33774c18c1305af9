// Stand-in for the in-house framework (Tjt): the alerts of the current page.
namespace Tjt.AspNetCore.Components.Alerts;

/// <summary>The alerts PageAlert shows; an alert with a dismiss time goes away after it.</summary>
public class AlertList
{
    private readonly List<AlertMessage> _items = new();

    public IReadOnlyList<AlertMessage> Items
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

    public void Success(string message, TimeSpan? dismissTime = null) => Add(AlertType.Success, message, dismissTime);

    public void Info(string message, TimeSpan? dismissTime = null) => Add(AlertType.Info, message, dismissTime);

    public void Warning(string message, TimeSpan? dismissTime = null) => Add(AlertType.Warning, message, dismissTime);

    public void Error(string message, TimeSpan? dismissTime = null) => Add(AlertType.Error, message, dismissTime);

    public void Clear()
    {
        lock (_items)
        {
            _items.Clear();
        }

        Changed?.Invoke();
    }

    private void Add(AlertType type, string message, TimeSpan? dismissTime)
    {
        var alert = new AlertMessage(type, message);
        lock (_items)
        {
            _items.Add(alert);
        }

        Changed?.Invoke();

        if (dismissTime is { } delay)
        {
            _ = RemoveLaterAsync(alert, delay);
        }
    }

    private async Task RemoveLaterAsync(AlertMessage alert, TimeSpan delay)
    {
        await Task.Delay(delay);
        bool removed;
        lock (_items)
        {
            removed = _items.Remove(alert);
        }

        if (removed)
        {
            Changed?.Invoke();
        }
    }
}
