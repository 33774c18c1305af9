// Stand-in for the in-house framework (Tjt): the exceptions the code throws and catches.
namespace Tjt.ExceptionHandling;

/// <summary>An error whose message may be shown to the player as it is.</summary>
public class UserFriendlyException : Exception
{
    public UserFriendlyException(string message) : base(message) { }
}

/// <summary>What was asked for does not exist (the error pages show "not found").</summary>
public class NotFoundException : Exception
{
    public NotFoundException() : base("The requested resource was not found.") { }

    /// <summary>The address that was not found, when known.</summary>
    public string? Url { get; set; }
}

/// <summary>The player may not see what was asked for.</summary>
public class AuthorizationException : Exception
{
    public AuthorizationException() : base("You are not allowed to see this.") { }
}
