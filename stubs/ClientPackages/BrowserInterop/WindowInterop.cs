// Stand-in for the public package BrowserInterop (not served here): the window's "message" events.
using Microsoft.JSInterop;

namespace BrowserInterop;

/// <summary>The browser window, as far as the code uses it: listening to postMessage.</summary>
public class WindowInterop
{
    private readonly IJSRuntime _jsRuntime;

    internal WindowInterop(IJSRuntime jsRuntime) => _jsRuntime = jsRuntime;

    /// <summary>Calls <paramref name="todo"/> for each message posted to the window until the result is disposed.</summary>
    public async ValueTask<IAsyncDisposable> OnMessage<T>(Func<MessageEvent<T>, ValueTask> todo)
    {
        var module   = await _jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/ClientPackages/browserInterop.js");
        var receiver = DotNetObjectReference.Create(new MessageReceiver<T>(todo));
        var id       = await module.InvokeAsync<int>("onMessage", receiver);

        return new Listener(async () =>
        {
            await module.InvokeVoidAsync("offMessage", id);
            await module.DisposeAsync();
            receiver.Dispose();
        });
    }

    /// <summary>Receives the messages from JavaScript.</summary>
    public sealed class MessageReceiver<T>(Func<MessageEvent<T>, ValueTask> todo)
    {
        [JSInvokable]
        public ValueTask OnMessage(MessageEvent<T> message) => todo(message);
    }

    private sealed class Listener(Func<ValueTask> stop) : IAsyncDisposable
    {
        public ValueTask DisposeAsync() => stop();
    }
}

/// <summary>A message posted to the window: the sender's origin and the data.</summary>
public class MessageEvent<T>
{
    public string Origin { get; set; } = string.Empty;

    public T Data { get; set; } = default!;
}
