// Stand-in for the in-house framework (Tjt): asynchronous observers for IObservable<T>, in namespace System.
using System.Reactive.Linq;

namespace System;

/// <summary>
/// Subscribes an asynchronous handler. Handlers run one after another; a failing handler is written to the
/// error console and the subscription stays alive.
/// </summary>
public static class SubscribeAsyncExtensions
{
    public static IDisposable SubscribeAsync<T>(this IObservable<T> source, Func<T, Task> onNext)
        => source.Select(x => Observable.FromAsync(() => RunAsync(() => onNext(x)))).Concat().Subscribe();

    /// <summary>A new value cancels the handler still running for the previous one.</summary>
    public static IDisposable SubscribeAsync<T>(this IObservable<T> source, Func<T, CancellationToken, Task> onNext)
        => source.Select(x => Observable.FromAsync(ct => RunAsync(() => onNext(x, ct)))).Switch().Subscribe();

    private static async Task RunAsync(Func<Task> handler)
    {
        try
        {
            await handler();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}
