namespace Peldevio.Gambling.Enums;

/// <summary>The games a bonus applies to; All selects every kind in a query.</summary>
public enum BonusKind
{
    All,
    Casino,
    Sports,
    Square,
}

/// <summary>The state of a bonus granted to a player.</summary>
public enum PostingStatus
{
    Pending,
    Active,
    Paused,
    Suspended,
    Completed,
    Wagered,
    Cancelled,
    Expired,
}

/// <summary>The state of a bet. Win and Loss are the names some game providers report.</summary>
public enum BetStatus
{
    Pending,
    Won,
    Win,
    Lost,
    Loss,
    Paid,
    CashOut,
}

/// <summary>The kind of game a bet was placed on.</summary>
public enum GameGroup
{
    Casino,
    LiveCasino,
    Sport,
}

/// <summary>The state of a payment transaction.</summary>
public enum TransactionStatus
{
    Pending,
    Received,
    ReceivedCreditFailed,
    Processed,
    Failed,
    Rejected,
    Cancelled,
    CancelFailed,
}

/// <summary>Whether a transaction takes money from the account or adds to it.</summary>
public enum TransactionAction
{
    Credit,
    Debit,
}
