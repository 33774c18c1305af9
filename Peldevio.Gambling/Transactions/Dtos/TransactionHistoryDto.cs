using Peldevio.Gambling.Dtos;
using Peldevio.Gambling.Enums;

namespace Peldevio.Gambling.Transactions.Dtos;

/// <summary>One page of a player's deposits and withdrawals.</summary>
public class TransactionHistoryDto
{
    public List<TransactionDto> List { get; set; } = [];

    public GridPagerDto Pager { get; set; } = new();
}

/// <summary>A deposit or withdrawal.</summary>
public class TransactionDto
{
    public string InternalId { get; set; } = string.Empty;

    public TransactionAction Action { get; set; }

    public TransactionStatus Status { get; set; }

    public DateTime CreationTime { get; set; }

    public DateTime? Completed { get; set; }

    public string DebitAmountCode { get; set; } = string.Empty;

    public decimal DebitAmountValue { get; set; }

    /// <summary>Image file of the debited side (the payment method or the account).</summary>
    public string DebitIcon { get; set; } = string.Empty;

    public string CreditAmountCode { get; set; } = string.Empty;

    public decimal CreditAmountValue { get; set; }

    public string CreditIcon { get; set; } = string.Empty;
}
