// Stand-in for the in-house framework (Tjt): the direction of a payment.
namespace Tjt.Payment.Gateway.WebAssembly;

/// <summary>Whether a payment puts money into the account or takes it out.</summary>
public enum PaymentAction
{
    Deposit,
    Withdraw,
}
