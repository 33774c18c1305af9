using Peldevio.Gambling.Limits.Dtos;

namespace Peldevio.Payment.Gateway;

/// <summary>The amount of a deposit or withdrawal: the form of payment methods that ask for nothing else.</summary>
public class AmountInput
{
    public decimal? Amount { get; set; }
}

/// <summary>The form of a payment method and the amounts it allows.</summary>
public class PaymentMethod<T> where T : AmountInput
{
    public T Form { get; set; } = default!;

    public LimitDto Limit { get; set; } = new();
}

/// <summary>A payment method a gateway offers.</summary>
public class PaymentGatewayMethod
{
    /// <summary>The method name, unique among the methods of one direction.</summary>
    public string Name { get; set; } = string.Empty;

    public string Gateway { get; set; } = string.Empty;

    public string Title { get; set; } = string.Empty;

    /// <summary>The image file of the method.</summary>
    public string Icon { get; set; } = string.Empty;

    public LimitDto? Limit { get; set; }
}

/// <summary>Where the browser goes to complete a payment, if anywhere.</summary>
public class PaymentClientResult
{
    public string? Url { get; set; }
}

/// <summary>A Pix payment; a withdrawal names the Pix key and the CPF of the account holder.</summary>
public class Paygate : AmountInput
{
    public string AccountNumber { get; set; } = string.Empty;

    public string DocumentNumber { get; set; } = string.Empty;
}

/// <summary>A crypto payment: the coin and, for a withdrawal, the wallet address.</summary>
public class Coinpay : AmountInput
{
    public string? Name { get; set; }

    public string Address { get; set; } = string.Empty;

    /// <summary>The coins to choose from.</summary>
    public List<CoinpayOption> SelectList { get; set; } = [];
}

/// <summary>A coin offered by <see cref="Coinpay"/>.</summary>
public class CoinpayOption
{
    public string Name { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;
}

/// <summary>A payment that names the player's Turkish identity number.</summary>
public class IdentityPaymentInput : AmountInput
{
    public string IdentityNumber { get; set; } = string.Empty;
}

/// <summary>A payment whose withdrawal goes to the player's account number.</summary>
public class Aninda : AmountInput
{
    public string AccountNumber { get; set; } = string.Empty;
}
