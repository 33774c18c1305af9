// Stand-in for the in-house framework (Tjt): tells interested components about errors.
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace Tjt.ExceptionHandling;

/// <summary>An error that was reported.</summary>
public class ExceptionNotificationContext
{
    public ExceptionNotificationContext(Exception exception) => Exception = exception;

    public Exception Exception { get; }
}

/// <summary>Errors are reported here; the error renderer listens to <see cref="OnException"/>.</summary>
public interface IExceptionNotifier
{
    IObservable<ExceptionNotificationContext> OnException { get; }

    /// <summary>Logs the error and, when <paramref name="notify"/> is true, passes it to the subscribers.</summary>
    Task NotifyAsync(Exception exception, bool notify = true);
}

/// <summary>Publishes reported errors through a subject.</summary>
public class ExceptionNotifier : IExceptionNotifier, IDisposable
{
    private readonly Subject<ExceptionNotificationContext> _exceptions = new();
    private readonly ILogger<ExceptionNotifier> _logger;

    public ExceptionNotifier(ILogger<ExceptionNotifier> logger) => _logger = logger;

    public IObservable<ExceptionNotificationContext> OnException => _exceptions;

    public Task NotifyAsync(Exception exception, bool notify = true)
    {
        _logger.LogDebug(exception, "Reported: {Message}", exception.Message);
        if (notify)
        {
            _exceptions.OnNext(new ExceptionNotificationContext(exception));
        }

        return Task.CompletedTask;
    }

    public void Dispose() => _exceptions.Dispose();
}
