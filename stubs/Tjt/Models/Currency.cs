// Stand-in for the in-house framework (Tjt): an amount of money in a currency, printed as text.
using System.Globalization;

namespace Tjt.Models;

/// <summary>An amount of money in a currency.</summary>
public class Currency
{
    public Currency() { }

    public Currency(string code, decimal value)
    {
        Code  = code;
        Value = value;
    }

    /// <summary>ISO currency code, such as EUR or TRY.</summary>
    public string Code { get; set; } = string.Empty;

    public decimal Value { get; set; }

    public static Currency Create(string? currencyCode, decimal? amount) => new(currencyCode ?? string.Empty, amount ?? decimal.Zero);

    public override string ToString() => $"{Value.ToString("N2", CultureInfo.InvariantCulture)} {Code}".TrimEnd();

    public static implicit operator string(Currency? currency) => currency?.ToString() ?? string.Empty;
}
