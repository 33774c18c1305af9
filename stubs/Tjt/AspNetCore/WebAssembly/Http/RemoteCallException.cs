// Stand-in for the in-house framework (Tjt): a server call that answered with the error envelope.
namespace Tjt.AspNetCore.WebAssembly.Http;

/// <summary>Thrown by IHttpClientProxy requests when the server refuses a call with <c>{"error":{...}}</c>.</summary>
public class RemoteCallException : Exception
{
    public RemoteCallException(RemoteServiceErrorInfo error, Exception? innerException)
        : base(error.Message, innerException)
    {
        Error = error;
    }

    public RemoteServiceErrorInfo? Error { get; }
}
