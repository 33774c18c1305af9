using Peldevio.Gambling.Customers.Dtos;

namespace Peldevio.Gambling.Services;

/// <summary>Signs the player in, up and out.</summary>
public interface IAuthService
{
    Task<LoginStateResultDto> SignInAsync(LoginDto loginDto, string returnUrl, CancellationToken cancellationToken = default);

    /// <summary>Completes a sign-in that asked for the code sent to the player's phone.</summary>
    Task<LoginStateResultDto> LoginWithTwoFactorInAsync(LoginTwoFactorDto loginDto, string returnUrl, CancellationToken cancellationToken = default);

    /// <summary>Registers with the account fields only.</summary>
    Task<LoginStateResultDto> SignUpAsync(RegisterDto registerRequest, string returnUrl, CancellationToken cancellationToken = default);

    /// <summary>Registers with the account fields and the whole profile.</summary>
    Task<LoginStateResultDto> SignUpFullAsync(RegisterDto registerRequest, string returnUrl, CancellationToken cancellationToken = default);

    Task<bool> SignOutAsync();
}
