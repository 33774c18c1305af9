using Peldevio.Gambling.Dtos;
using Peldevio.Gambling.Enums;

namespace Peldevio.Gambling.GameActivities.Dtos;

/// <summary>One page of a player's bets.</summary>
public class GameHistoryDto
{
    public List<GameActivityDto> List { get; set; } = [];

    public GridPagerDto Pager { get; set; } = new();
}

/// <summary>A bet and what it paid.</summary>
public class GameActivityDto
{
    public string BetId { get; set; } = string.Empty;

    public string GameName { get; set; } = string.Empty;

    public GameGroup GameType { get; set; }

    public BetStatus Status { get; set; }

    public DateTime CreationTime { get; set; }

    public decimal RealMoneyBetValue { get; set; }

    public decimal BonusMoneyBetValue { get; set; }

    public decimal RealMoneyPayoutValue { get; set; }

    public decimal BonusMoneyPayoutValue { get; set; }

    /// <summary>The odds of a sports bet.</summary>
    public decimal? Odd { get; set; }
}
