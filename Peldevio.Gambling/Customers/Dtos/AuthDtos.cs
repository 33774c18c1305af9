using System.Text.Json.Serialization;

namespace Peldevio.Gambling.Customers.Dtos;

/// <summary>A sign-in with a user name or e-mail address and a password.</summary>
public class LoginDto(string userNameOrEmailAddress, string password, bool rememberMe)
{
    public string UserNameOrEmailAddress { get; set; } = userNameOrEmailAddress;

    public string Password { get; set; } = password;

    public bool RememberMe { get; set; } = rememberMe;
}

/// <summary>A sign-in completed with the code sent to the player's phone.</summary>
public class LoginTwoFactorDto
{
    public string UserNameOrEmailAddress { get; set; } = string.Empty;

    public string Password { get; set; } = string.Empty;

    public string Code { get; set; } = string.Empty;
}

/// <summary>The outcome of a sign-in or sign-up: a token, or the request for a phone code.</summary>
public class LoginStateResultDto
{
    public string? AccessToken { get; set; }

    public bool RequiresVerification { get; set; }

    public string? ReturnUrl { get; set; }
}

/// <summary>A request for a password-reset link.</summary>
public class SendPasswordResetCodeDto(string email)
{
    public string Email { get; set; } = email;
}

/// <summary>A new password, set with the token of a reset link.</summary>
public class ResetPasswordDto(Guid? userId, string? resetToken)
{
    public Guid? UserId { get; set; } = userId;

    public string? ResetToken { get; set; } = resetToken;

    public string Password { get; set; } = string.Empty;

    public string RePassword { get; set; } = string.Empty;

    /// <summary>Whether the link carried a user and a token.</summary>
    [JsonIgnore]
    public bool IsValid => UserId is { } id && id != Guid.Empty && !string.IsNullOrEmpty(ResetToken);
}

/// <summary>The confirmation of an e-mail address with the token of the link sent to it.</summary>
public class ConfirmEmailDto(Guid? userId, string? token)
{
    public Guid? UserId { get; set; } = userId;

    public string? Token { get; set; } = token;
}

/// <summary>A change of the signed-in player's password.</summary>
public class ChangePasswordDto
{
    public string CurrentPassword { get; set; } = string.Empty;

    public string Password { get; set; } = string.Empty;

    public string RePassword { get; set; } = string.Empty;
}
