// Stand-in for the in-house framework (Tjt): the text an error is shown with.
using Flurl.Http;
using Tjt.AspNetCore.WebAssembly.Http;

namespace Tjt.ExceptionHandling;

/// <summary>
/// Message and details of an error: a refused server call gives the server's message (details: its details and
/// validation messages that do not repeat it), a user-friendly, not-found or authorization error its own message, anything else a generic text.
/// </summary>
public class ExceptionToErrorInfoConverter
{
    private const string GenericMessage = "An internal error occurred during your request!";

    public (string Message, string Details) Convert(Exception exception) => exception switch
    {
        RemoteCallException { Error: { } error } => (error.Message ?? GenericMessage,
            string.Join(" ", (error.ValidationErrors ?? []).Select(v => v.Message).Prepend(error.Details).Where(m => !string.IsNullOrEmpty(m) && m != error.Message))),
        UserFriendlyException or NotFoundException or AuthorizationException => (exception.Message, string.Empty),
        FlurlHttpException { InnerException: NotFoundException or AuthorizationException } http => Convert(http.InnerException!),
        FlurlHttpException http => (GenericMessage, http.StatusCode is { } status ? $"The server answered {status}." : "The server could not be reached."),
        _ => (GenericMessage, exception.Message),
    };

    /// <summary>The text of an alert or notification: the message, and for a refused call also its details.</summary>
    internal string GetText(Exception exception)
    {
        var (message, details) = Convert(exception);
        return exception is RemoteCallException && details.Length > 0 ? $"{message} {details}" : message;
    }
}
