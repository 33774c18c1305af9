// Stand-in for the in-house framework (Tjt): the logging helper the code calls, in namespace Microsoft.Extensions.Logging.
using Tjt.ExceptionHandling;

namespace Microsoft.Extensions.Logging;

/// <summary>Logs an exception with its message: a page or right not found as a warning, anything else as an error.</summary>
public static class LogingExceptionExtensions
{
    public static void LogingException(this ILogger logger, Exception exception)
        => logger.Log(exception is NotFoundException or AuthorizationException ? LogLevel.Warning : LogLevel.Error, exception, "{Message}", exception.Message);
}
