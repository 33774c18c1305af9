// Stand-in for the in-house framework (Tjt): the error envelope a refused server call answers with.
namespace Tjt.AspNetCore.WebAssembly.Http;

/// <summary>The "error" member of <c>{"error":{...}}</c>.</summary>
public class RemoteServiceErrorInfo
{
    public string? Code { get; set; }

    public string? Message { get; set; }

    public string? Details { get; set; }

    public RemoteServiceValidationErrorInfo[]? ValidationErrors { get; set; }
}

/// <summary>One validation failure and the members it concerns (camelCase, e.g. "phoneNumber").</summary>
public class RemoteServiceValidationErrorInfo
{
    public string? Message { get; set; }

    public string[] Members { get; set; } = [];
}

/// <summary>The body of an error response.</summary>
public class RemoteServiceErrorResponse
{
    public RemoteServiceErrorInfo? Error { get; set; }
}
