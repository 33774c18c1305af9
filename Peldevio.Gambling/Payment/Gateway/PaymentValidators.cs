using FluentValidation;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Payment.Gateway;

/// <summary>An amount within the limits of the payment method.</summary>
public class AmountInputValidator : AbstractValidator<AmountInput>
{
    public AmountInputValidator(decimal min, decimal max)
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.Amount).NotNull().InclusiveBetween(min, max);
    }
}

/// <summary>
/// An amount within the limits of the payment method and, for a withdrawal, not above the balance;
/// the provider's own fields are checked by the derived validators.
/// </summary>
public abstract class PaymentInputValidator<T> : AbstractValidator<T> where T : AmountInput
{
    protected PaymentInputValidator(decimal min, decimal max, PaymentAction action, decimal balance)
    {
        RuleLevelCascadeMode = CascadeMode.Stop;
        RuleFor(x => x.Amount).NotNull().InclusiveBetween(min, max);

        if (action == PaymentAction.Withdraw)
            RuleFor(x => x.Amount).LessThanOrEqualTo(balance);
    }
}

/// <summary>A Pix payment; a withdrawal needs the Pix key and a valid CPF.</summary>
public class PaygateValidator : PaymentInputValidator<Paygate>
{
    public PaygateValidator(decimal min, decimal max, PaymentAction action, decimal balance) : base(min, max, action, balance)
    {
        if (action != PaymentAction.Withdraw)
            return;

        RuleFor(x => x.AccountNumber).NotEmpty();
        RuleFor(x => x.DocumentNumber).NotEmpty().Must(IdentityNumbers.IsCpf);
    }
}

/// <summary>A crypto payment: the coin, and for a withdrawal the wallet address.</summary>
public class CoinpayValidator : PaymentInputValidator<Coinpay>
{
    public CoinpayValidator(decimal min, decimal max, PaymentAction action, decimal balance) : base(min, max, action, balance)
    {
        RuleFor(x => x.Name).NotEmpty();

        if (action == PaymentAction.Withdraw)
            RuleFor(x => x.Address).NotEmpty();
    }
}

/// <summary>A payment that may need the player's Turkish identity number.</summary>
public class IdentityPaymentInputValidator : PaymentInputValidator<IdentityPaymentInput>
{
    /// <param name="identityRequired">Whether the identity number must be given (and valid).</param>
    public IdentityPaymentInputValidator(bool identityRequired, decimal min, decimal max, PaymentAction action, decimal balance)
        : base(min, max, action, balance)
    {
        if (identityRequired)
            RuleFor(x => x.IdentityNumber).NotEmpty().Must(IdentityNumbers.IsTurkishIdentityNumber);
    }
}

/// <summary>A payment whose withdrawal needs the account number.</summary>
public class AnindaValidator : PaymentInputValidator<Aninda>
{
    public AnindaValidator(decimal min, decimal max, PaymentAction action, decimal balance) : base(min, max, action, balance)
    {
        if (action == PaymentAction.Withdraw)
            RuleFor(x => x.AccountNumber).NotEmpty();
    }
}
