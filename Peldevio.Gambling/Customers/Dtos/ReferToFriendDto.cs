using Peldevio.Gambling.Dtos;

namespace Peldevio.Gambling.Customers.Dtos;

/// <summary>One page of the friends a player referred.</summary>
public class ReferToFriendDto
{
    public List<FriendDto> List { get; set; } = [];

    public GridPagerDto Pager { get; set; } = new();
}

/// <summary>A referred friend and the deposits they made.</summary>
public class FriendDto
{
    public string UserName { get; set; } = string.Empty;

    public DateTime Registered { get; set; }

    public string Currency { get; set; } = string.Empty;

    public List<FriendDepositDto> Deposits { get; set; } = [];
}

/// <summary>One deposit a referred friend made.</summary>
public record FriendDepositDto(string Currency, decimal Amount);
