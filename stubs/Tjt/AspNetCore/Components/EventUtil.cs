// Stand-in for the in-house framework (Tjt): event handlers that do not re-render the component that owns them.
using Microsoft.AspNetCore.Components;

namespace Tjt.AspNetCore.Components;

/// <summary>Wraps handlers so that Blazor does not call StateHasChanged after they run.</summary>
public static class EventUtil
{
    public static Func<Task> AsNonRenderingEventHandler(Func<Task> callback) => new AsyncReceiver(callback).Invoke;

    public static Func<TValue, Task> AsNonRenderingEventHandler<TValue>(Func<TValue, Task> callback) => new AsyncReceiver<TValue>(callback).Invoke;

    private record AsyncReceiver(Func<Task> Callback) : IHandleEvent
    {
        public Task Invoke() => Callback();

        public Task HandleEventAsync(EventCallbackWorkItem item, object? arg) => item.InvokeAsync(arg);
    }

    private record AsyncReceiver<T>(Func<T, Task> Callback) : IHandleEvent
    {
        public Task Invoke(T arg) => Callback(arg);

        public Task HandleEventAsync(EventCallbackWorkItem item, object? arg) => item.InvokeAsync(arg);
    }
}
