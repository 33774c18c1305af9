using Peldevio.Gambling.Customers.Dtos;

namespace Peldevio.Gambling.Customers.Write;

/// <summary>A change of the signed-in player's profile.</summary>
public class UpdateCustomerDto(ProfileDto profile)
{
    public ProfileDto Profile { get; set; } = profile;
}
