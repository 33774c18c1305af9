using Tjt.Models;

namespace Peldevio.Gambling.Models;

/// <summary>The signed-in player's money and active bonuses.</summary>
public class UserBalance
{
    /// <summary>The account currency code, such as TRY.</summary>
    public string Currency { get; set; } = string.Empty;

    /// <summary>Real money, which can be withdrawn.</summary>
    public Currency Balance { get; set; } = new();

    /// <summary>Real money plus bonus money.</summary>
    public Currency TotalInitialBalance { get; set; } = new();

    public Currency BonusBalance { get; set; } = new();

    /// <summary>Money held back while <see cref="Locked"/> is set.</summary>
    public Currency LockedMoney { get; set; } = new();

    public bool Locked { get; set; }

    public bool HasDeposit { get; set; }

    public BonusListView Bonuses { get; set; } = [];
}

/// <summary>The active bonuses of a player.</summary>
public class BonusListView : List<BonusView>;

/// <summary>An active bonus and its wagering progress.</summary>
public class BonusView
{
    public Guid Id { get; set; }

    public string DisplayName { get; set; } = string.Empty;

    public DateTime Created { get; set; }

    public decimal BonusAmountValue { get; set; }

    public decimal BonusMoneyPayout { get; set; }

    public decimal? LeftToWager { get; set; }

    public decimal WageredPercent { get; set; }
}
