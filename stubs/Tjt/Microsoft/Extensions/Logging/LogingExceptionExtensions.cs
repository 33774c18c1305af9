// Stand-in for the in-house framework (Tjt): the logging helper the code calls, in namespace Microsoft.Extensions.Logging.
namespace Microsoft.Extensions.Logging;

/// <summary>Logs an exception as an error with its message.</summary>
public static class LogingExceptionExtensions
{
    public static void LogingException(this ILogger logger, Exception exception) => logger.LogError(exception, "{Message}", exception.Message);
}
